/*
 * Shows the game's players in two halves split by a faded vertical line. The left half shows the
 * current player's large avatar with balance, debt, jail and network status. The right half lists
 * every other player in 25-pixel rows with balance and debt, greying out players who are not
 * active. All data is read from the Game passed to the constructor at each paint.
 */
using Spark.Drawing;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Monopolij
{
	public class Players : Control
	{
		private const int Margins = 10;
		private const float LargeRadius = 5;
		private const float SmallRadius = 2.5f;
		private const int LargeAvatarSize = 50;
		private const int SmallAvatarSize = 25;

		private Game game;

		public Players(Game game)
		{
			// ResizeRedraw repaints the whole control on resize, because every position depends on
			// the width.
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
			this.game = game;
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			Graphics g = pe.Graphics;
			ExtendedGraphics ex = new ExtendedGraphics(g);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

			int i = game.CurrentPlayer;
			int width = Width / 2;
			Player p = game.Players[game.CurrentPlayer];

			Rectangle rct = new Rectangle(0, 0, LargeAvatarSize, LargeAvatarSize);
			g.DrawImage(p.Avatar, rct);
			ex.DrawRoundRectangle(Pens.Black, rct, LargeRadius);

			rct.X += LargeAvatarSize + Margins;
			rct.Width = width - LargeAvatarSize - Margins;
			rct.Height = Height;

			string msg = "Balance: $" + p.Total + "\n"
				+ "Debt: " + (p.Debt > 0 ? "$" + p.Debt : "None") + "\n";
			if (p.InJail) msg += "In Jail\n";
			if (p.NetPlayer) msg += "Network Player\n";
			g.DrawString(msg, Font, Brushes.Black, rct);

			Rectangle rctBorder = new Rectangle(width, 0, 1, Height);
			using (LinearGradientBrush linGrBrush = new LinearGradientBrush(rctBorder, Color.Transparent, ForeColor, LinearGradientMode.Vertical))
			{
				// The line is ForeColor at its middle and fades to transparent at the top and
				// bottom.
				linGrBrush.SetBlendTriangularShape(0.5f);
				g.FillRectangle(linGrBrush, rctBorder);
			}

			Rectangle small = new Rectangle(width + Margins, 0, SmallAvatarSize, SmallAvatarSize);
			for (int j = 0; j < game.Players.Length; j++)
			{
				if (j != i)
				{
					Player pl = game.Players[j];
					if (pl.Active)
					{
						g.DrawImage(pl.Avatar, small);
					}
					else
					{
						// The avatar is first scaled to a 25-pixel bitmap, since DrawImageDisabled
						// draws at the image's own size.
						using (Bitmap bmp = new Bitmap(pl.Avatar, SmallAvatarSize, SmallAvatarSize))
						{
							ControlPaint.DrawImageDisabled(g, bmp, small.X, small.Y, BackColor);
						}
					}

					Rectangle text = small;
					text.X += SmallAvatarSize + Margins;
					text.Width = width - SmallAvatarSize - Margins;
					g.DrawString("$" + pl.Total, Font, (pl.Active ? Brushes.Black : Brushes.Gray), text);
					// The second column starts a third of the half-width to the right of the
					// balance.
					text.X += width / 3;
					g.DrawString(pl.Active ? (pl.Debt > 0 ? "$" + pl.Debt : "No Debt") : "Forfeited", Font, Brushes.Black, text);
					// Only listed players move the row down, so the current player leaves no gap.
					// With four players and player 1 current, players 0, 2 and 3 go at Y 0, 25 and
					// 50.
					small.Y += SmallAvatarSize;
				}
			}
			base.OnPaint(pe);
		}
	}
}
