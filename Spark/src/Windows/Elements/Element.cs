using System;
using System.Drawing;
using System.Windows.Forms;

namespace Spark.Windows.Elements
{
	/// <summary>
	/// A windowless element painted and fed with input by its <see cref="IElementContainer"/>.
	/// </summary>
	public class Element : IDisposable
	{
		internal IElementContainer container;
		private string text = string.Empty;

		/// <summary>
		/// Occurs when the element is clicked
		/// </summary>
		public event EventHandler Click;

		/// <summary>
		/// Creates a new instance with the colours and font of a label
		/// </summary>
		public Element()
		{
			Font = Control.DefaultFont;
			BackColor = SystemColors.Control;
			ForeColor = SystemColors.ControlText;
		}

		/// <summary>
		/// Gets or sets the bounds in the client coordinates of the container
		/// </summary>
		public Rectangle ClipRectangle { get; set; }

		/// <summary>
		/// Gets the width
		/// </summary>
		public int Width
		{
			get { return ClipRectangle.Width; }
		}

		/// <summary>
		/// Gets the height
		/// </summary>
		public int Height
		{
			get { return ClipRectangle.Height; }
		}

		/// <summary>
		/// Gets or sets the text; setting it redraws the element
		/// </summary>
		public string Text
		{
			get { return this.text; }
			set
			{
				this.text = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the font of the text
		/// </summary>
		public Font Font { get; set; }

		/// <summary>
		/// Gets or sets the background colour
		/// </summary>
		public Color BackColor { get; set; }

		/// <summary>
		/// Gets or sets the text colour
		/// </summary>
		public Color ForeColor { get; set; }

		/// <summary>
		/// Gets or sets the space between the bounds and the text
		/// </summary>
		public Padding Padding { get; set; }

		/// <summary>
		/// Asks the container to redraw the element
		/// </summary>
		public void Invalidate()
		{
			if (this.container != null)
				this.container.InvalidateElement(this);
		}

		/// <summary>
		/// Releases the resources used by the element
		/// </summary>
		public virtual void Dispose()
		{
		}

		internal virtual void OnPaint(PaintEventArgs e)
		{
		}

		internal virtual void OnClick()
		{
			if (Click != null)
				Click(this, EventArgs.Empty);
		}

		internal virtual void OnMouseEnter(MouseEventArgs e)
		{
		}

		internal virtual void OnMouseLeave(MouseEventArgs e)
		{
		}

		internal virtual void OnMouseMove(MouseEventArgs e)
		{
		}

		internal virtual void OnMouseDown(MouseEventArgs e)
		{
		}

		internal virtual void OnMouseUp(MouseEventArgs e)
		{
		}

		internal virtual void OnMouseWheel(MouseEventArgs e)
		{
		}
	}
}
