#region Using Directives

using System;
using Spark.Windows;

using Math = System.Math;

#endregion

namespace Spark.Drawing.Effects {
	/// <summary>
	/// Provides an effect to blur an image which contains transparency.
	/// </summary>
	/// <remarks>
	/// The size of the blur is controlled by
	/// two sigmoid gaussian matrices.
	/// </remarks>
	public static class Blur {
		/// <summary>
		/// Calculate the sigmoid value for a given value.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="alpha"></param>
		/// <param name="beta"></param>
		/// <param name="gamma"></param>
		/// <returns></returns>
		private static float Sigmoid(float x, float alpha, float beta, float gamma) {
			// Piecewise curve: 0 up to alpha, a rising quadratic up to beta, one minus a quadratic
			// up to gamma, then 1 beyond gamma.
			if (x <= alpha)
				return 0;
			else if (x >= alpha && x <= beta)
				return 2 * ((x - alpha) / (gamma - alpha)) * ((x - alpha) / (gamma - alpha));
			else if (x >= beta && x <= gamma)
				return 1 - 2 * ((x - gamma) / (gamma - alpha)) * ((x - gamma) / (gamma - alpha));
			else
				return 1;
		}
		/// <summary>
		/// Blur the given bitmap.
		/// </summary>
		/// <param name="bitmap">The bitmap to blur.</param>
		/// <param name="horz">Horizontal blur size.</param>
		/// <param name="vert">Vertical blur size.</param>
		public static void ApplyTo(FastBitmap bitmap, int horz, int vert) {
			// The horizontal pass reads bitmap and writes the clone, and the vertical pass reads
			// the clone and writes bitmap. This way neither pass reads pixels it has already
			// changed.
			FastBitmap workBitmap = (FastBitmap) bitmap.Clone();

			bitmap.Lock();
			workBitmap.Lock();

			int width = bitmap.Width;
			int height = bitmap.Height;
			double a = 0;
			double r = 0;
			double g = 0;
			double b = 0;
			float gauss = 0;

			int pixel;
			int col, row;
			float v;
			bool hasAlpha = bitmap.HasAlpha;

			// Create the table with gaussian values
			float[] blurTable = new float[horz * 2 + 1];
			blurTable[horz] = 1;
			for (int i = 0; i < horz; i++) {
				// Integer division makes beta (horz + 1) / 2. For horz = 4 (beta 2, gamma 5) the
				// table is 0, 0.08, 0.32, 0.68, 1, 0.68, 0.32, 0.08, 0, so the outermost weights
				// are always 0.
				float value = Sigmoid(i, 0, (horz + 1) / 2, horz + 1);
				blurTable[i] = value;
				blurTable[horz * 2 - i] = value;
			}

			// Start blurring the bitmap
			for (row = 0; row < bitmap.Height; row++)
				for (col = 0; col < bitmap.Width; col++) {
					a = r = g = b = 0;
					gauss = 0;

					// Blur the image
					for (int i = 0; i < horz * 2 + 1; i++) {
						int blurCol = col - horz + i;
						if (blurCol < 0) {
							// Columns left of the image are skipped by advancing i as well, so
							// weight i still belongs to column col - horz + i.
							i += -blurCol;
							blurCol = 0;
						}
						// Columns past the right edge are neither summed nor counted in gauss.
						if (blurCol > (width - 1)) break;

						pixel = bitmap.GetPixelArgb(blurCol, row);

						v = blurTable[i];
						// Each colour counts by its alpha, so transparent pixels add no colour.
						int alpha = hasAlpha ? (pixel >> 24) & 0xFF : 255;
						r += ((pixel >> 16) & 0xFF) * v * alpha;
						g += ((pixel >> 8) & 0xFF) * v * alpha;
						b += ((pixel >> 0) & 0xFF) * v * alpha;
						a += alpha * v;

						// gauss holds only the weights actually used, so dividing by it keeps the
						// alpha normalized near the image edges.
						gauss += v;
					}

					// Calculate final blur color
					// Colours divide by the alpha-weighted total; a fully transparent neighbourhood
					// gives colour 0.
					if (a > 0) { r /= a; g /= a; b /= a; }
					a /= gauss;
					byte newR = (byte) Math.Round(r), newG = (byte) Math.Round(g), newB = (byte) Math.Round(b), newA = (byte) Math.Round(a);
					if (newR > 255) newR = 255;
					if (newG > 255) newG = 255;
					if (newB > 255) newB = 255;
					if (newA > 255) newA = 255;

					// Packed as ARGB with alpha in the top byte, the same layout the shifts above
					// read.
					int newPix = newA;
					newPix <<= 8; newPix |= newR;
					newPix <<= 8; newPix |= newG;
					newPix <<= 8; newPix |= newB;

					// Save blurred pixel to the bitmap
					workBitmap.SetPixelArgb(col, row, newPix);
				}

			// Create the vertical blur table
			blurTable = new float[vert * 2 + 1];
			blurTable[vert] = 1;
			for (int i = 0; i < vert; i++) {
				float value = Sigmoid(i, 0, (vert + 1) / 2, vert + 1);
				blurTable[i] = value;
				blurTable[vert * 2 - i] = value;
			}

			// Start blurring the blurred bitmap vertically
			for (col = 0; col < bitmap.Width; col++)
				for (row = 0; row < bitmap.Height; row++) {
					a = r = g = b = 0;
					gauss = 0;

					// Blur the image
					for (int i = 0; i < vert * 2 + 1; i++) {
						int blurRow = row - vert + i;
						if (blurRow < 0) {
							i += -blurRow;
							blurRow = 0;
						}
						if (blurRow > (height - 1)) break;

						pixel = workBitmap.GetPixelArgb(col, blurRow);

						v = blurTable[i];
						// Each colour counts by its alpha, so transparent pixels add no colour.
						int alpha = hasAlpha ? (pixel >> 24) & 0xFF : 255;
						r += ((pixel >> 16) & 0xFF) * v * alpha;
						g += ((pixel >> 8) & 0xFF) * v * alpha;
						b += ((pixel >> 0) & 0xFF) * v * alpha;
						a += alpha * v;

						gauss += v;
					}

					// Calculate final blur color
					// Colours divide by the alpha-weighted total; a fully transparent neighbourhood
					// gives colour 0.
					if (a > 0) { r /= a; g /= a; b /= a; }
					a /= gauss;
					byte newR = (byte) Math.Round(r), newG = (byte) Math.Round(g), newB = (byte) Math.Round(b), newA = (byte) Math.Round(a);
					if (newR > 255) newR = 255;
					if (newG > 255) newG = 255;
					if (newB > 255) newB = 255;
					if (newA > 255) newA = 255;

					int newPix = newA;
					newPix <<= 8; newPix |= newR;
					newPix <<= 8; newPix |= newG;
					newPix <<= 8; newPix |= newB;

					// Save blurred pixel to the bitmap
					bitmap.SetPixelArgb(col, row, newPix);
				}
			workBitmap.Dispose();

			bitmap.Unlock();
		}
	}
}
