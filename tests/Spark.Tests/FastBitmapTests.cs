/*
 * Checks that FastBitmap's packed ARGB reads and writes between Lock and Unlock match the Bitmap's
 * GetPixel and SetPixel, with alpha below 255.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Spark.Drawing;
using Xunit;

namespace Spark.Tests
{
	public class FastBitmapTests
	{
		[Fact]
		public void PixelsRoundTripThroughLockAndUnlock()
		{
			using (Bitmap bitmap = new Bitmap(3, 2, PixelFormat.Format32bppArgb))
			{
				bitmap.SetPixel(1, 0, Color.FromArgb(0x40, 0x11, 0x22, 0x33));
				FastBitmap fast = new FastBitmap(bitmap);

				fast.Lock();
				Assert.Equal(0x40112233, fast.GetPixelArgb(1, 0));
				// unchecked because 0xC0ABCDEF exceeds int.MaxValue; its high alpha byte makes the
				// int negative.
				fast.SetPixelArgb(2, 1, unchecked((int) 0xC0ABCDEF));
				fast.Unlock();

				Assert.Equal(unchecked((int) 0xC0ABCDEF), bitmap.GetPixel(2, 1).ToArgb());
				// The pixel only read must stay unchanged after Unlock.
				Assert.Equal(0x40112233, bitmap.GetPixel(1, 0).ToArgb());
			}
		}
	}
}
