/*
 * Draws rounded rectangles through ExtendedGraphics onto white 40 x 40 bitmaps. It then samples
 * pixels to see which corners were rounded and which sides were drawn.
 */
using System.Drawing;
using Spark.Drawing;
using Xunit;

namespace Spark.Tests
{
	public class ExtendedGraphicsTests
	{
		/// <summary>
		/// Black paint reads as dark, while the white background has R 255.
		/// </summary>
		private static bool IsDark(Bitmap bitmap, int x, int y)
		{
			return bitmap.GetPixel(x, y).R < 128;
		}

		[Theory]
		[InlineData(null)]
		[InlineData(RoundRectangleSides.Top)]
		[InlineData(RoundRectangleSides.Bottom)]
		public void FillRoundsOnlyTheCornersOfTheSidesAsked(RoundRectangleSides? sides)
		{
			using (Bitmap bitmap = new Bitmap(40, 40))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(Color.White);
					ExtendedGraphics ex = new ExtendedGraphics(g);
					if (sides == null)
						ex.FillRoundRectangle(Brushes.Black, 0, 0, 39, 39, 12);
					else
						ex.FillRoundRectangle(Brushes.Black, new Rectangle(0, 0, 39, 39), 12, sides.Value);
				}

				// A pixel one in from a corner falls outside a radius-12 rounding, so it is dark
				// only where that side stays square. Bottom leaves the top square, Top leaves the
				// bottom square, and null rounds all four corners.
				bool topSquare = sides == RoundRectangleSides.Bottom, bottomSquare = sides == RoundRectangleSides.Top;
				Assert.True(IsDark(bitmap, 20, 20));
				Assert.Equal(topSquare, IsDark(bitmap, 1, 1));
				Assert.Equal(topSquare, IsDark(bitmap, 37, 1));
				Assert.Equal(bottomSquare, IsDark(bitmap, 1, 37));
				Assert.Equal(bottomSquare, IsDark(bitmap, 37, 37));
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void OpenOutlineLeavesOutTheSquareSide(bool close)
		{
			using (Bitmap bitmap = new Bitmap(40, 40))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(Color.White);
					new ExtendedGraphics(g).DrawRoundRectangle(Pens.Black, new Rectangle(5, 5, 30, 30), 8, RoundRectangleSides.Top, close);
				}

				// Both vertical sides and the top edge are drawn in either case, but the square
				// bottom edge at y 35 is drawn only when close is true.
				Assert.True(IsDark(bitmap, 5, 30) && IsDark(bitmap, 35, 30) && IsDark(bitmap, 20, 5));
				Assert.Equal(close, IsDark(bitmap, 20, 35));
			}
		}
	}
}
