using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Spark.Drawing
{
	/// <summary>
	/// Wraps a <see cref="Bitmap"/> for fast pixel access between <see cref="Lock"/> and
	/// <see cref="Unlock"/>.
	/// </summary>
	public class FastBitmap : ICloneable, IDisposable
	{
		private Bitmap bitmap;
		private bool ownsBitmap;
		private BitmapData data;
		private int[] pixels;

		/// <summary>
		/// Creates a new instance over a bitmap, which stays the caller's to dispose
		/// </summary>
		/// <param name="bitmap">The bitmap to access</param>
		public FastBitmap(Bitmap bitmap) : this(bitmap, false)
		{
		}

		private FastBitmap(Bitmap bitmap, bool ownsBitmap)
		{
			this.bitmap = bitmap;
			this.ownsBitmap = ownsBitmap;
			this.Width = bitmap.Width;
			this.Height = bitmap.Height;
		}

		/// <summary>
		/// Gets the width in pixels
		/// </summary>
		public int Width { get; private set; }

		/// <summary>
		/// Gets the height in pixels
		/// </summary>
		public int Height { get; private set; }

		/// <summary>
		/// Gets whether the bitmap has an alpha channel
		/// </summary>
		public bool HasAlpha
		{
			get { return Image.IsAlphaPixelFormat(this.bitmap.PixelFormat); }
		}

		/// <summary>
		/// Gets whether a pixel format is 32bpp with an alpha channel
		/// </summary>
		public static bool Has32BitAlpha(PixelFormat format)
		{
			return format == PixelFormat.Format32bppArgb || format == PixelFormat.Format32bppPArgb;
		}

		/// <summary>
		/// Copies the pixels out of the bitmap as 32bpp ARGB
		/// </summary>
		public void Lock()
		{
			this.data = this.bitmap.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
			this.pixels = new int[Width * Height];
			for (int y = 0; y < Height; y++)
				Marshal.Copy(this.data.Scan0 + y * this.data.Stride, this.pixels, y * Width, Width);
		}

		/// <summary>
		/// Writes the pixels back into the bitmap
		/// </summary>
		public void Unlock()
		{
			for (int y = 0; y < Height; y++)
				Marshal.Copy(this.pixels, y * Width, this.data.Scan0 + y * this.data.Stride, Width);
			this.bitmap.UnlockBits(this.data);
			this.data = null;
			this.pixels = null;
		}

		/// <summary>
		/// Gets a pixel of the locked bitmap as 0xAARRGGBB
		/// </summary>
		public int GetPixelArgb(int x, int y)
		{
			return this.pixels[y * Width + x];
		}

		/// <summary>
		/// Sets a pixel of the locked bitmap as 0xAARRGGBB
		/// </summary>
		public void SetPixelArgb(int x, int y, int argb)
		{
			this.pixels[y * Width + x] = argb;
		}

		/// <summary>
		/// Creates a copy over its own copy of the bitmap
		/// </summary>
		public object Clone()
		{
			return new FastBitmap((Bitmap) this.bitmap.Clone(), true);
		}

		/// <summary>
		/// Unlocks the bitmap, and disposes it when it is a copy made by <see cref="Clone"/>
		/// </summary>
		public void Dispose()
		{
			if (this.data != null)
				Unlock();
			if (this.ownsBitmap)
				this.bitmap.Dispose();
		}
	}
}
