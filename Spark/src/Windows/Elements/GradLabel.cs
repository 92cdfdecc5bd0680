#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Spark.Drawing.Effects;

#endregion

namespace Spark.Windows.Elements {
	/// <summary>
	/// Provides an element to display a label with or without
	/// gradient background color.
	/// </summary>
	public class GradLabel : Element {
		private StringFormat format;
		private LinearGradientBrush gradBrush = null;
		private Color gradColor = Color.Empty;
		private LinearGradientMode gradMode = LinearGradientMode.Horizontal;
		/// <summary>
		/// Alignment of the text inside the label.
		/// </summary>
		protected ContentAlignment textAlign = ContentAlignment.MiddleCenter;

		/// <summary>
		/// Initializes a new instance of the GradLabel class.
		/// </summary>
		public GradLabel() {
			// gradColor is still Empty here, so no brush is built yet. The text format below clips
			// to one line with an ellipsis.
			CreateGradientBrush();

			format = new StringFormat(StringFormatFlags.NoWrap);
			format.LineAlignment = StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisCharacter;
		}

		/// <summary>
		/// Create the gradient brush.
		/// </summary>
		private void CreateGradientBrush() {
			// A brush needs a second colour and a non-empty area, since LinearGradientBrush
			// rejects a zero-size rectangle. Any previous brush is disposed before it is replaced.
			if (gradColor != Color.Empty && Width > 0 && Height > 0) {
				if (gradBrush != null)
					gradBrush.Dispose();

				// The gradient runs from BackColor to gradColor across ClipRectangle. It is
				// rebuilt at each paint, so it follows the current bounds and colours.
				gradBrush = new LinearGradientBrush(
					ClipRectangle, BackColor, gradColor, gradMode
				);
			}
		}
		/// <summary>
		/// Releases all resources used by this Element instance.
		/// </summary>
		public override void Dispose() {
			if (gradBrush != null)
				gradBrush.Dispose();
			format.Dispose();

			base.Dispose();
		}
		/// <summary>
		/// Gets or sets the second color of the linear gradient.
		/// </summary>
		[Category("Appearance"), DefaultValue((string) null)]
		public Color GradientColor {
			get {
				return gradColor;
			}
			set {
				gradColor = value;

				CreateGradientBrush();
				Invalidate();
			}
		}
		/// <summary>
		/// Gets or sets the gradient mode for this label.
		/// </summary>
		[Category("Appearance"), DefaultValue(LinearGradientMode.Horizontal)]
		public LinearGradientMode GradientMode {
			get {
				return gradMode;
			}
			set {
				gradMode = value;

				CreateGradientBrush();
				Invalidate();
			}
		}
		/// <summary>
		/// Gets or sets the text alignment inside the element.
		/// </summary>
		[Category("Appearance"), DefaultValue(ContentAlignment.MiddleCenter)]
		public ContentAlignment TextAlign {
			get {
				return textAlign;
			}
			set {
				textAlign = value;

				Invalidate();
			}
		}

		internal override void OnPaint(PaintEventArgs e) {
			base.OnPaint (e);
			Graphics g = e.Graphics;
			
			// An Empty gradient colour means a plain BackColor fill.
			if (gradColor == Color.Empty) {
				using (SolidBrush back = new SolidBrush(BackColor))
					g.FillRectangle(back, e.ClipRectangle);
			} else {
				// A label still without a size has no brush and nothing to fill.
				CreateGradientBrush();
				if (gradBrush != null)
					g.FillRectangle(gradBrush, e.ClipRectangle);
			}

			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

			SizeF size = g.MeasureString(Text, Font);

			float x = 0, y = 0;
			// Padding applies only on the edges the text is aligned to; centred axes ignore it.
			// For example, right alignment with Width 100, text width 40 and Padding.Right 5 gives
			// x = 55.
			switch (TextAlign) {
				case ContentAlignment.BottomCenter:
					x = (Width - size.Width) / 2;
					y = (Height - size.Height - Padding.Bottom);
					break;
				case ContentAlignment.BottomLeft:
					x = Padding.Left;
					y = (Height - size.Height - Padding.Bottom);
					break;
				case ContentAlignment.BottomRight:
					x = (Width - size.Width - Padding.Right); y = (Height - size.Height - Padding.Bottom);
					break;
				case ContentAlignment.MiddleCenter:
					x = (Width - size.Width) / 2;
					y = (Height - size.Height) / 2;
					break;
				case ContentAlignment.MiddleLeft:
					x = Padding.Left;
					y = (Height - size.Height) / 2;
					break;
				case ContentAlignment.MiddleRight:
					x = (Width - size.Width - Padding.Right);
					y = (Height - size.Height) / 2;
					break;
				case ContentAlignment.TopCenter:
					x = (Width - size.Width) / 2;
					y = Padding.Top;
					break;
				case ContentAlignment.TopLeft:
					x = Padding.Left;
					y = Padding.Top;
					break;
				case ContentAlignment.TopRight:
					x = (Width - size.Width - Padding.Right);
					y = Padding.Top;
					break;
			}
			// Text larger than the label falls back to the top-left padding, so its start stays
			// visible.
			if (x < 0) x = Padding.Left;
			if (y < 0) y = Padding.Top;
			// Clips the layout box to the space left inside the padding, e.g. Width 100, x 5 and
			// Padding.Right 5 allow at most 90, so the ellipsis trimming takes over.
			float w = Math.Min(size.Width, Width - x - Padding.Right);
			float h = Math.Min(size.Height, Height - y - Padding.Bottom);


			using (SolidBrush fore = new SolidBrush(ForeColor))
				g.DrawString(Text, Font, fore, new RectangleF(ClipRectangle.X + x, ClipRectangle.Y + y, w, h), format);
		}
	}
}
