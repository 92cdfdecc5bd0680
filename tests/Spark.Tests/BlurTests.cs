/*
 * Checks Blur.ApplyTo on a FastBitmap over a 32-bit ARGB image, for an opaque square and a
 * half-transparent one.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Spark.Drawing;
using Spark.Drawing.Effects;
using Xunit;

namespace Spark.Tests
{
	public class BlurTests
	{
		[Theory]
		[InlineData(255)]
		[InlineData(128)]
		public void BlurKeepsTheColourAndSpreadsTheEdge(int alpha)
		{
			// A red square of the given alpha from 6 to 13 on a transparent 20 x 20 image.
			using (Bitmap bitmap = new Bitmap(20, 20, PixelFormat.Format32bppArgb))
			{
				for (int x = 6; x < 14; x++)
					for (int y = 6; y < 14; y++)
						bitmap.SetPixel(x, y, Color.FromArgb(alpha, Color.Red));

				// The asserts read the Bitmap itself, so the blurred pixels must be in it once the
				// FastBitmap is disposed.
				using (FastBitmap fast = new FastBitmap(bitmap))
					Blur.ApplyTo(fast, 3, 3);

				// The centre lies 4 pixels inside the square and must keep its colour and alpha.
				Assert.Equal(Color.FromArgb(alpha, Color.Red), bitmap.GetPixel(10, 10));
				// One pixel outside the square: it must gain some but not all of the alpha, and
				// its RGB must stay pure red, so blending with transparent pixels changes only
				// alpha.
				Color edge = bitmap.GetPixel(5, 10);
				Assert.InRange(edge.A, 1, alpha - 1);
				Assert.Equal(Color.Red.ToArgb() & 0xFFFFFF, edge.ToArgb() & 0xFFFFFF);
				Assert.Equal(0, bitmap.GetPixel(0, 0).ToArgb());
			}
		}
	}
}
