/*
 * Draws a die as a square Windows Forms control and animates rolls. OnResize keeps the control
 * square and works out seven pip rectangles from its width. OnPaint draws a rounded body with a
 * top shine and a border, then picks pips by the current value. Roll uses the Random that
 * OnHandleCreated creates, so the handle must exist before any roll.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Spark.Drawing;
using System.Drawing.Drawing2D;

namespace Monopolij
{
	public class Dice : Control
	{
		private int val;
		private const int Radius = 6;

		/// <summary>
		/// Repaints only when the value really changes; any value outside 1 to 6 paints a blank
		/// face.
		/// </summary>
		public int Value
		{
			get { return val; }
			set
			{
				if (val != value)
				{
					val = value;
					Invalidate();
				}
			}
		}

		private Rectangle Center;
		private Rectangle UpperLeft;
		private Rectangle MidLeft;
		private Rectangle LowerLeft;
		private Rectangle UpperRight;
		private Rectangle MidRight;
		private Rectangle LowerRight;

		private Random rnd;

		public Dice()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			// Mixing the clock with the window handle makes two dice created in the same tick get
			// different seeds.
			rnd = new Random((int)DateTime.Now.Ticks ^ Handle.ToInt32());
			base.OnHandleCreated(e);
		}

		/// <summary>
		/// Shows six random faces, one every 50 ms, and the last one stays as the result. It writes
		/// val directly and calls Refresh so each face paints at once, before the delay blocks the
		/// thread.
		/// </summary>
		public void Roll()
		{
			for (int i = 0; i < 6; i++)
			{
				val = rnd.Next(1, 7);
				Refresh();
				Utility.Delay(50);
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Changing Height here raises OnResize again; the second pass finds the size unchanged
			// and computes the same rectangles.
			Height = Width;

			// Example: Width 41 gives max 40, half 20, quarter 10 and eighth 5, so Center starts
			// at (20,20), the three Left pips sit on row y=10 at x=10, 20, 30, and the Right pips
			// sit on row y=30.
			int max = Width - 1;
			int half = max / 2;
			int quarter = half / 2;
			int eighth = quarter / 2;
			Center = new Rectangle(half, half, eighth, eighth);
			UpperLeft = new Rectangle(quarter, quarter, eighth, eighth);
			MidLeft = new Rectangle(quarter * 2, quarter, eighth, eighth);
			LowerLeft = new Rectangle(quarter * 3, quarter, eighth, eighth);
			UpperRight = new Rectangle(quarter, quarter * 3, eighth, eighth);
			MidRight = new Rectangle(quarter * 2, quarter * 3, eighth, eighth);
			LowerRight = new Rectangle(quarter * 3, quarter * 3, eighth, eighth);
		}

		protected override void OnPaintBackground(PaintEventArgs pe)
		{
			// Painting the system control colour shows it in the corners left outside the rounded
			// body.
			pe.Graphics.FillRectangle(SystemBrushes.Control, pe.ClipRectangle);
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			Graphics g = pe.Graphics;
			ExtendedGraphics ex = new ExtendedGraphics(g);
			g.SmoothingMode = SmoothingMode.AntiAlias;

			// One pixel narrower and shorter so the border pen stays inside the control.
			Rectangle rct = new Rectangle(0, 0, Width - 1, Height - 1);

			using (Brush br = new SolidBrush(BackColor))
			{
				ex.FillRoundRectangle(br, rct, Radius);
			}

			Rectangle shine = rct;
			shine.Height = 13;
			using (LinearGradientBrush linGrBrush = new LinearGradientBrush(
			shine, Color.White, Color.Transparent, LinearGradientMode.Vertical))
			{
				// The gradient still spans 13 pixels while the fill covers only 12.
				shine.Height -= 1;
				ex.FillRoundRectangle(linGrBrush, shine, Radius);
			}

			using (Pen bor = new Pen(ForeColor))
			{
				ex.DrawRoundRectangle(bor, rct, Radius);
			}

			using (Brush br = new SolidBrush(ForeColor))
			{
				switch (val)
				{
					case 1:
						g.FillEllipse(br, Center);
						break;

					case 2:
						g.FillEllipse(br, MidLeft);
						g.FillEllipse(br, MidRight);
						break;

					case 3:
						g.FillEllipse(br, LowerLeft);
						g.FillEllipse(br, Center);
						g.FillEllipse(br, UpperRight);
						break;

					case 4:
						g.FillEllipse(br, UpperLeft);
						g.FillEllipse(br, LowerLeft);
						g.FillEllipse(br, UpperRight);
						g.FillEllipse(br, LowerRight);
						break;

					case 5:
						g.FillEllipse(br, UpperLeft);
						g.FillEllipse(br, LowerLeft);
						g.FillEllipse(br, Center);
						g.FillEllipse(br, UpperRight);
						g.FillEllipse(br, LowerRight);
						break;

					case 6:
						g.FillEllipse(br, UpperLeft);
						g.FillEllipse(br, MidLeft);
						g.FillEllipse(br, LowerLeft);
						g.FillEllipse(br, UpperRight);
						g.FillEllipse(br, MidRight);
						g.FillEllipse(br, LowerRight);
						break;
				}
			}
			base.OnPaint(pe);
		}
	}
}
