using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Monopolij
{
	/// <summary>
	/// The game board: the 40 squares round the edge, GO at the bottom right and play running
	/// clockwise, with the background image showing in the middle. A click on a square selects it
	/// and raises SquareClick.
	/// </summary>
	public class Board : Control
	{
		/// <summary>
		/// A side is 12 units long: a corner takes 1.5 units and each of the nine squares between
		/// takes one, so a corner is as deep as the squares beside it.
		/// </summary>
		private const float Units = 12;

		private Game game;
		private Square selectedSquare;

		/// <summary>
		/// Raised when a square is clicked, after it has been selected.
		/// </summary>
		public event EventHandler<SquareEventArgs> SquareClick;

		/// <summary>
		/// Gets or sets the highlighted square. Setting it unselects the previous one.
		/// </summary>
		public Square SelectedSquare
		{
			get { return selectedSquare; }
			set
			{
				if (selectedSquare != null)
					selectedSquare.Selected = false;
				selectedSquare = value;
				selectedSquare.SelectSquare();
				Invalidate();
			}
		}

		/// <summary>
		/// Creates the board of <paramref name="game"/>, with GO selected.
		/// </summary>
		public Board(Game game)
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
			this.game = game;
			SelectedSquare = game.Squares[0];
		}

		/// <summary>
		/// Returns where cell <paramref name="cell"/> of a side of <paramref name="length"/> starts:
		/// cells 0 and 10 are the corners, and cell 11 gives the end of the side.
		/// </summary>
		private static float Edge(int cell, float length)
		{
			if (cell == 0)
				return 0;
			if (cell == 11)
				return length;
			return (cell + 0.5f) * length / Units;
		}

		/// <summary>
		/// Sets every square's Bounds from the control's size. Squares sit in an 11 by 11 grid:
		/// 0-10 on the bottom row from right to left, 10-20 up the left column, 20-30 along the top
		/// from left to right and 30-39 down the right column.
		/// </summary>
		private void LayoutSquares()
		{
			foreach (Square s in game.Squares)
			{
				int i = s.Index;
				int col, row;
				switch (s.Direction)
				{
					case Direction.Bottom: col = 10 - i; row = 10; break;
					case Direction.Left: col = 0; row = 20 - i; break;
					case Direction.Top: col = i - 20; row = 0; break;
					default: col = 10; row = i - 30; break;
				}
				float x = Edge(col, Width), y = Edge(row, Height);
				s.Bounds = new RectangleF(x, y, Edge(col + 1, Width) - x, Edge(row + 1, Height) - y);
			}
		}

		protected override void OnResize(EventArgs e)
		{
			LayoutSquares();
			base.OnResize(e);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			foreach (Square s in game.Squares)
			{
				if (s.Bounds.Contains(e.Location))
				{
					SelectedSquare = s;
					if (SquareClick != null)
						SquareClick(this, new SquareEventArgs(s));
					break;
				}
			}
			base.OnMouseClick(e);
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			Graphics g = pe.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			// The text is the control's Font, made smaller on a board too small for it: a sixth of a
			// unit, in points.
			using (Font font = new Font(Font.FontFamily, Math.Min(Font.SizeInPoints, Math.Min(Width, Height) / Units / 6)))
			using (StringFormat center = new StringFormat())
			{
				center.Alignment = StringAlignment.Center;
				center.LineAlignment = StringAlignment.Center;
				center.Trimming = StringTrimming.EllipsisCharacter;

				foreach (Square s in game.Squares)
				{
					// Each square is drawn in its own frame, turned so that its top faces the
					// middle of the board: Direction's values 0 to 3 are quarter turns.
					GraphicsState state = g.Save();
					g.TranslateTransform(s.Bounds.X + s.Bounds.Width / 2, s.Bounds.Y + s.Bounds.Height / 2);
					g.RotateTransform((int)s.Direction * 90);
					bool turned = s.Direction == Direction.Left || s.Direction == Direction.Right;
					float w = turned ? s.Bounds.Height : s.Bounds.Width;
					float h = turned ? s.Bounds.Width : s.Bounds.Height;
					PaintSquare(g, s, new RectangleF(-w / 2, -h / 2, w, h), font, center);
					g.Restore(state);
				}
			}
			base.OnPaint(pe);
		}

		/// <summary>
		/// Paints one square in <paramref name="rct"/>, its top edge towards the middle: the colour
		/// band with the houses, the name, the players standing there, then the price and owner.
		/// </summary>
		private void PaintSquare(Graphics g, Square s, RectangleF rct, Font font, StringFormat center)
		{
			g.FillRectangle(s.Selected ? Brushes.Gold : Brushes.Ivory, rct);

			float band = rct.Height / 5;
			RectangleF text = new RectangleF(rct.X, rct.Y, rct.Width, rct.Height * 2 / 5);
			CitySquare cs = s as CitySquare;
			if (cs != null)
			{
				RectangleF bandRct = new RectangleF(rct.X, rct.Y, rct.Width, band);
				using (Brush br = new SolidBrush(cs.Color))
					g.FillRectangle(br, bandRct);
				g.DrawRectangle(Pens.Black, bandRct.X, bandRct.Y, bandRct.Width, bandRct.Height);

				float size = band * 0.6f;
				float gap = (band - size) / 2;
				if (cs.BuiltHouses == Game.MaxHouses)
					g.FillRectangle(Brushes.Red, rct.X + rct.Width / 2 - size, rct.Y + gap, size * 2, size);
				else
					for (int i = 0; i < cs.BuiltHouses; i++)
						g.FillRectangle(Brushes.Green, rct.X + gap + i * (size + gap), rct.Y + gap, size, size);
				text.Y += band;
			}
			g.DrawString(s.Name, font, Brushes.Black, text, center);

			// Players stand in a row below the name, from the left; an estate's owner ends the row
			// on the right. Five avatars fit in the row.
			float avatar = Math.Min((rct.Width - 6) / 5, rct.Height / 4);
			float x = rct.X + 1;
			for (int p = 0; p < game.Players.Length; p++)
			{
				if (s[p])
				{
					g.DrawImage(game.Players[p].Avatar, x, text.Bottom, avatar, avatar);
					x += avatar + 1;
				}
			}

			EstateSquare es = s as EstateSquare;
			if (es != null)
			{
				if (es.Owner >= 0)
				{
					RectangleF owner = new RectangleF(rct.Right - 1 - avatar, text.Bottom, avatar, avatar);
					g.DrawImage(game.Players[es.Owner].Avatar, owner);
					g.DrawRectangle(Pens.Black, owner.X, owner.Y, owner.Width, owner.Height);
				}
				RectangleF bottom = new RectangleF(rct.X, rct.Bottom - band, rct.Width, band);
				if (es.Mortgaged)
					g.DrawString("Mortgaged", font, Brushes.Red, bottom, center);
				else
					g.DrawString("$" + es.Price, font, Brushes.Black, bottom, center);
			}

			g.DrawRectangle(Pens.Black, rct.X, rct.Y, rct.Width, rct.Height);
		}
	}
}
