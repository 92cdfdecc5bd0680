#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;

using Spark.Drawing;

#endregion

namespace Spark.Windows {
	/// <summary>
	/// Implements a layered window which displays a bitmap with per-pixel alpha.
	/// </summary>
	public class LayeredWindow : Form {
		/// <summary>
		/// Set the associated bitmap with 32bpp and alpha-channel.
		/// </summary>
		/// <param name="bitmap">The bitmap to associate with.</param>
		public void SetBitmap(Bitmap bitmap) {
			SetBitmap(bitmap, 255);
		}
		/// <summary>
		/// Set the associated bitmap with affecting the opacity.
		/// </summary>
		/// <param name="bitmap">The bitmap to associate with.</param>
		/// <param name="opacity">The opacity to set the layered window.</param>
		public void SetBitmap(Bitmap bitmap, byte opacity) {
			// Per-pixel blending with AC_SRC_ALPHA needs a 32bpp bitmap with an alpha channel.
			if (!FastBitmap.Has32BitAlpha(bitmap.PixelFormat))
				throw new ArgumentException("The bitmap must be 32bpp with alpha-channel.");

			// The window takes the bitmap's size, which is also the size passed to
			// UpdateLayeredWindow.
			Width = bitmap.Width;
			Height = bitmap.Height;

			IntPtr screenDC = NativeMethods.GetDC(IntPtr.Zero);
			IntPtr memDC = NativeMethods.CreateCompatibleDC(screenDC);
			IntPtr hBitmap = IntPtr.Zero;
			IntPtr hOldBitmap = IntPtr.Zero;

			try {
				hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
				hOldBitmap = NativeMethods.SelectObject(memDC, hBitmap);

				NativeMethods.Size size = new NativeMethods.Size(bitmap.Width, bitmap.Height);
				NativeMethods.Point source_point = new NativeMethods.Point(0, 0);
				NativeMethods.Point top_pos = new NativeMethods.Point(this.Left, this.Top);
				NativeMethods.BlendFunction blend = new NativeMethods.BlendFunction();

				blend.BlendOp = NativeMethods.AC_SRC_OVER;
				blend.BlendFlags = 0;
				// Scales every pixel's own alpha. 255 leaves the bitmap's alpha unchanged.
				blend.SourceConstantAlpha = opacity;
				blend.AlphaFormat = NativeMethods.AC_SRC_ALPHA;

				NativeMethods.UpdateLayeredWindow(this.Handle, screenDC, ref top_pos, ref size, memDC, ref source_point, 0, ref blend, NativeMethods.ULW_ALPHA);
			} finally {
				NativeMethods.ReleaseDC(IntPtr.Zero, screenDC);
				if (hBitmap != IntPtr.Zero) {
					// The old bitmap is selected back first because GDI should not delete a bitmap
					// still selected into a DC.
					NativeMethods.SelectObject(memDC, hOldBitmap);
					NativeMethods.DeleteObject(hBitmap);
				}
				NativeMethods.DeleteDC(memDC);
			}
		}
		/// <summary>
		/// Gets the create parameters for the window.
		/// </summary>
		protected override CreateParams CreateParams {
			get {
				CreateParams cp = base.CreateParams;
				// The layered style is applied only at run time, so the designer shows an ordinary
				// form.
				if (!DesignMode) {
					cp.ExStyle |= (int) NativeMethods.WindowStyles.WS_EX_LAYERED;
				}
				return cp;
			}
		}
	}
}
