/*
 * Draws a custom window frame into a bitmap, composites child controls and elements onto it, and
 * hands the result to SetBitmap at the current opacity. CreateBitmap renders the caption, client
 * backdrop, outlines, shadow, icon, button outlines and title into windowBitmap, then
 * CreateControls copies that into finalBitmap and paints every control and element over it.
 * Controls and elements can later repaint alone into finalBitmap through CreateSingleControl and
 * CreateSingleElement, so those need finalBitmap to have been built, which first happens from
 * OnLoad or from a BaseColor change on a created window. Mouse input is routed to the element
 * under the cursor, tracked in currentElement.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Spark.Drawing;
using Spark.Windows.Elements;
using Spark.Windows.Controls;

namespace Spark.Windows
{
	/// <summary>
	/// Represents a <see cref="Form"/> with a per-pixel alpha transparency
	/// </summary>
	public class LayeredForm : LayeredWindow, IElementContainer
	{
		#region Constructors
		/// <summary>
		/// Creates a new instance
		/// </summary>
		public LayeredForm()
		{
			CreateColors();
			// The non-client height at construction, minus the shadow margin, becomes the caption
			// band; a 300-pixel-high window with a 270-pixel client area gives 27.
			this.captionHeight = Size.Height - ClientRectangle.Height - ShadowSize;
			// Padding equal to the shadow width keeps laid-out children inside the shadow margin.
			this.Padding = new Padding(ShadowSize);
			this.elements = new ElementCollection(this);
		}
		#endregion

		#region Private Members
		private int captionHeight;
		private const int ShadowSize = 3;
		private const int Radius = 10;
		private Bitmap windowBitmap;
		private Bitmap finalBitmap;
		private double opacity = 1.0;
		private bool isLoaded = false;
		private Color baseColor = Color.Black;
		private Color border;
		private Color captionBorder;
		private Color captionStart;
		private Color captionEnd;
		private Color clientStart;
		private Color clientEnd;
		private ElementCollection elements;
		/// <summary>
		/// Element last found under the cursor by OnMouseMove; click, button and wheel events go
		/// only to it.
		/// </summary>
		private Element currentElement = null;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets a value indicating the window opacity (100% default)
		/// </summary>
		[DefaultValue(1d), TypeConverter(typeof(OpacityConverter)), Category("Window Style"), Browsable(true)]
		public double Opacity
		{
			get { return this.opacity; }
			set 
			{
				if (this.opacity == value)
					return;

				this.opacity = value;

				// Before the first build the value is only stored, and the next CreateControls
				// applies it.
				if (this.finalBitmap != null)
				    SetBitmap(finalBitmap, ByteOpacity);
			}
		}

		private byte ByteOpacity
		{
			// 1.0 gives 255 and 0.5 gives 127, since 127.5 is truncated.
			get { return (byte)(this.opacity * 255); }
		}

		/// <summary>
		/// Gets the base color of this window
		/// </summary>
		[Category("Appearance"), Browsable(true)]
		public Color BaseColor
		{
			get { return this.baseColor; }
			set {
				if (this.baseColor == value)
					return;

				this.baseColor = value;

				// Colors are always recomputed, but the bitmap is rebuilt only once the handle
				// exists; otherwise OnLoad builds it.
				this.CreateColors();
				if (this.Created)
					this.CreateBitmap();
			}
		}

		/// <summary>
		/// Gets the elements collection
		/// </summary>
		public ElementCollection Elements
		{
			get { return this.elements; }
		}
		#endregion

		public void InvalidateMeasure()
		{
		}

		public void InvalidateElement(Element element)
		{
			// Repaints just this element into finalBitmap and pushes it.
			this.CreateSingleElement(element);
		}

		#region Event handlers
		/// <summary>
		/// Marks the window as loaded
		/// </summary>
		/// <param name="e">EventArgs e</param>
		protected override void OnLoad(EventArgs e)
		{
			this.CreateBitmap();
			// Set only after the first build, so OnResize ignores size changes that occur before
			// load.
			this.isLoaded = true;
			
			base.OnLoad(e);
		}

		/// <summary>
		/// Recreates the window look
		/// </summary>
		/// <param name="e">EventArgs e</param>
		protected override void OnResize(EventArgs e)
		{
			if (this.isLoaded)
				this.CreateBitmap();

			base.OnResize(e);
		}
		#endregion

		#region Private methods
		private void CreateColors()
		{
			// Every shade keeps baseColor's RGB and differs only in alpha, from 50 at the client
			// top to 200 at its bottom.
			this.border = Color.FromArgb(150, this.baseColor);
			this.captionBorder = Color.FromArgb(100, this.baseColor);
			this.captionStart = Color.FromArgb(90, this.baseColor);
			this.captionEnd = Color.FromArgb(140, this.baseColor);
			this.clientStart = Color.FromArgb(50, this.baseColor);
			this.clientEnd = Color.FromArgb(200, this.baseColor);
		}

		private void CreateBitmap()
		{
			// In the designer nothing is built, so finalBitmap stays null.
			if (this.DesignMode)
				return;

			Debug.WriteLine(this.Width + " " + this.Height);

			// Create window look
			Bitmap bitmap = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
			
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				ExtendedGraphics ex = new ExtendedGraphics(g);

				// Caption backdrop
				Rectangle captionRect = new Rectangle(ShadowSize, ShadowSize, bitmap.Width - 1 - ShadowSize * 2, this.captionHeight);
				LinearGradientBrush captionBrush = new LinearGradientBrush(captionRect, this.captionStart, this.captionEnd, LinearGradientMode.Vertical);
				// Only the caption's top corners are rounded and only the client area's bottom
				// ones, so together they form one rounded shape.
				ex.FillRoundRectangle(captionBrush, captionRect, Radius, RoundRectangleSides.Top);

				// Client area backdrop
				RectangleF clientRect = new RectangleF(ShadowSize, captionHeight + ShadowSize, bitmap.Width - 1 - ShadowSize * 2, bitmap.Height - captionHeight - 1 - ShadowSize * 2);
				// Shifts the client fill up half a pixel so it starts just inside the caption
				// band's lower edge.
				clientRect.Y -= 0.5f;
				LinearGradientBrush clientBrush = new LinearGradientBrush(clientRect, this.clientStart, this.clientEnd, LinearGradientMode.Vertical);
				ex.FillRoundRectangle(clientBrush, clientRect, Radius, RoundRectangleSides.Bottom);
								
				// Caption outline
				captionRect.Height = this.captionHeight / 2; 
				// The caption outline covers the upper half of the caption, one pixel lower than
				// its fill.
				captionRect.Y += 1;
				ex.DrawRoundRectangle(new Pen(this.captionBorder), captionRect, Radius, RoundRectangleSides.Top, false);

				// Outline
				RectangleF rect = new RectangleF(ShadowSize, ShadowSize, bitmap.Width - 1 - ShadowSize * 2, bitmap.Height - 1 - ShadowSize * 2);
				// With a 400-pixel-wide bitmap the outline spans x 3 to 396, leaving a 3-pixel
				// shadow margin on each side.
				ex.DrawRoundRectangle(new Pen(this.border), rect, Radius);

				// Shadow
				rect.Inflate(ShadowSize, ShadowSize);
				// After inflating, rect starts at (0,0) and fills the bitmap, so the CenterPoint
				// set below is its middle.
				GraphicsPath rectPath = ExtendedGraphics.GetRoundRectangle(rect, Radius);
				PathGradientBrush pgb = new PathGradientBrush(rectPath);
				pgb.CenterColor = baseColor;
				// Full baseColor is kept across the inner 95% and fades to alpha 10 at the edge.
				pgb.FocusScales = new PointF(0.95f, 0.95f);
				pgb.SurroundColors = new Color[] { Color.FromArgb(10, baseColor) };
				pgb.CenterPoint = new PointF(rect.Width / 2, rect.Height / 2);
				rect.Inflate(-1, -1);
				// Shrunk by one pixel and stroked with a 3-pixel pen, the shadow falls mostly in
				// the margin outside the outline.
				ex.DrawRoundRectangle(new Pen(pgb, ShadowSize), rect, Radius + ShadowSize);

				// Icon
				Rectangle iconRect = new Rectangle(Radius, Radius, 16, 16);
				// The icon sits at (10,10), 16 pixels square.
				if(this.ShowIcon)
					g.DrawIcon(this.Icon, iconRect);

				// Title bar buttons
				Size buttonSize = new Size(NativeMethods.GetSystemMetrics(NativeMethods.Metric.CXSIZE) - 5, NativeMethods.GetSystemMetrics(NativeMethods.Metric.CYSIZE) - 5);
				// Buttons start Radius pixels from the right edge; with a 36-pixel caption metric
				// they are 31 wide, so on a 400-pixel bitmap the first is at x 359 and the next at
				// 326.
				Rectangle buttonRect = new Rectangle(new Point(bitmap.Width - buttonSize.Width - Radius, Radius), buttonSize);
				int buttonCount = 0;

				// One outline is drawn per enabled ControlBox, MaximizeBox and MinimizeBox flag,
				// zero to three in all.
				if (this.ControlBox) buttonCount++;
				if (this.MaximizeBox) buttonCount++;
				if (this.MinimizeBox) buttonCount++;
					
				for(int i=0; i<buttonCount; i++)
				{
					ex.DrawRoundRectangle(Pens.White, buttonRect, 2);
					buttonRect.X -= buttonSize.Width + 2;
				}

				// Caption text
				StringFormat sf = new StringFormat();
				sf.Trimming = StringTrimming.EllipsisCharacter;
				
				// iconRect.Y / 2 moves the text down 5 pixels.
				captionRect.Y += iconRect.Y / 2;
				captionRect.X += ShadowSize;

				// With an icon the text moves 20 more pixels right, past it.
				if (this.ShowIcon)
					captionRect.X += iconRect.X * 2;

				// Reserves room for four button widths; with width 393 and 31-pixel buttons the
				// text gets 393 - 137 = 256 pixels.
				captionRect.Width -= iconRect.X + buttonSize.Width * 4 + ShadowSize;

				g.DrawString(this.Text, new Font("Verdana", 10, FontStyle.Bold), SystemBrushes.ActiveCaptionText, captionRect, sf);
			}

			// The old frame is disposed only after the new one is complete.
			if (this.windowBitmap != null)
				this.windowBitmap.Dispose();
			this.windowBitmap = bitmap;
			this.CreateControls();
		}

		private void CreateControls()
		{
			if (this.DesignMode)
				return;

			if (this.finalBitmap != null)
				this.finalBitmap.Dispose();

			// A fresh copy of the frame each time, so controls and elements paint over a clean
			// background.
			this.finalBitmap = new Bitmap(windowBitmap);

			foreach (Control c in Controls)
				CreateSingleControl(c, false);

			using(Graphics g = Graphics.FromImage(this.finalBitmap))
			{
				// Element coordinates are relative to the client origin, the same offset
				// CreateSingleControl applies to controls.
				g.TranslateTransform(ShadowSize, captionHeight);

				foreach(Element element in this.Elements)
					element.OnPaint(new PaintEventArgs(g, element.ClipRectangle));
			}

			SetBitmap(finalBitmap, ByteOpacity);
		}

		internal void CreateSingleControl(Control control, bool draw)
		{
			Rectangle r = control.Bounds;
			// Bounds are client coordinates; a control at (10,20) with a 27-pixel caption is drawn
			// at (13,47).
			r.Y += this.captionHeight;
			r.X += ShadowSize;

			try
			{
				control.DrawToBitmap(this.finalBitmap, r);
			}
			catch
			{
			}

			if(draw)
				SetBitmap(finalBitmap, ByteOpacity);
		}

		private void CreateSingleElement(Element element)
		{
			using(Graphics g = Graphics.FromImage(this.finalBitmap))
			{
				g.TranslateTransform(ShadowSize, captionHeight);
				// Painted over the current finalBitmap contents without clearing them first.
				element.OnPaint(new PaintEventArgs(g, element.ClipRectangle));
			}

			SetBitmap(finalBitmap, ByteOpacity);
		}

		/// <summary>
		/// Gets the element at a location
		/// </summary>
		/// <param name="p">Mouse location relative to the client area</param>
		/// <returns>Element at specified location</returns>
		public Element GetElementFromPoint(System.Drawing.Point p)
		{
			// The first element in collection order whose ClipRectangle holds the point wins, so
			// where elements overlap, the earlier one is chosen.
			foreach (Element element in this.Elements)
			{
				Rectangle r = element.ClipRectangle;

				if (r.Contains(p))
					return element;
			}

			return null;
		}
		#endregion

		protected override void OnClick(EventArgs e)
		{
			if (this.currentElement != null)
				this.currentElement.OnClick();

			base.OnClick(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (this.currentElement != null)
				this.currentElement.OnMouseUp(e);

			base.OnMouseUp(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (this.currentElement != null)
				this.currentElement.OnMouseDown(e);

			base.OnMouseDown(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (this.currentElement != null)
				this.currentElement.OnMouseWheel(e);

			base.OnMouseWheel(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			Point p = e.Location;
			Element element = this.GetElementFromPoint(p);

			// A change, including to or from no element, sends leave to the old element and enter
			// to the new one; otherwise the same element gets a move.
			if (element != this.currentElement)
			{
				if (this.currentElement != null)
					this.currentElement.OnMouseLeave(e);

				this.currentElement = element;

				if (this.currentElement != null)
					this.currentElement.OnMouseEnter(e);
			}
			else
			{
				if (this.currentElement != null)
					this.currentElement.OnMouseMove(e);
			}

			base.OnMouseMove(e);
		}


		/// <summary>
		/// Handles window messages
		/// </summary>
		/// <param name="m">Message m</param>
		protected override void WndProc(ref Message m)
		{
			 // Messages are only forwarded to the base window.
			 base.WndProc(ref m);
		}
	}
}
