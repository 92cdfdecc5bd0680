/*
 * Drives LayeredForm without showing it. TestForm calls the protected OnLoad and mouse handlers
 * directly and reads the private finalBitmap by reflection, so the tests can check the rendered
 * image and how mouse events reach elements. Probe records each mouse call it is routed, in order.
 * The last test checks that LayeredWindow.SetBitmap refuses a bitmap without an alpha channel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using Spark.Windows;
using Spark.Windows.Elements;
using Xunit;

namespace Spark.Tests
{
	public class LayeredFormTests
	{
		private class TestForm : LayeredForm
		{
			public void Load() { OnLoad(EventArgs.Empty); }
			public void Mouse(string what, int x, int y)
			{
				// No button and no clicks, at the given client point. Any word other than move,
				// down or up raises Click.
				MouseEventArgs e = new MouseEventArgs(MouseButtons.None, 0, x, y, 0);
				if (what == "move") OnMouseMove(e);
				else if (what == "down") OnMouseDown(e);
				else if (what == "up") OnMouseUp(e);
				else OnClick(e);
			}
			public Bitmap Image
			{
				// Reads the field by its name, so renaming finalBitmap in LayeredForm breaks every
				// test that uses Image.
				get { return (Bitmap) typeof(LayeredForm).GetField("finalBitmap", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this); }
			}
		}

		private class Probe : Element
		{
			public List<string> Log = new List<string>();
			/// <summary>
			/// Overriding internal members compiles only if this assembly can see Element's
			/// internals.
			/// </summary>
			internal override void OnMouseEnter(MouseEventArgs e) { Log.Add("enter"); }
			internal override void OnMouseLeave(MouseEventArgs e) { Log.Add("leave"); }
			internal override void OnMouseMove(MouseEventArgs e) { Log.Add("move"); }
			internal override void OnMouseDown(MouseEventArgs e) { Log.Add("down"); }
			internal override void OnMouseUp(MouseEventArgs e) { Log.Add("up"); }
		}

		[Fact]
		public void PaintsGradLabelIntoItsBounds()
		{
			using (TestForm form = new TestForm())
			{
				GradLabel label = new GradLabel();
				label.ClipRectangle = new Rectangle(60, 40, 80, 30);
				label.BackColor = Color.White;
				label.ForeColor = Color.Black;
				label.Text = "Spark";
				form.Elements.Add(label);
				// Given its gradient before its bounds, as the designer writes it.
				GradLabel gradient = new GradLabel();
				gradient.BackColor = gradient.GradientColor = Color.Blue;
				gradient.ClipRectangle = new Rectangle(0, 0, 40, 20);
				form.Elements.Add(gradient);
				form.Load();

				// Elements are drawn shifted by the shadow (3) and the caption height.
				int captionHeight = form.Size.Height - form.ClientRectangle.Height - 3;
				// The label's top-left (60, 40) shifted by 3 across and by the caption height
				// down. One pixel in from it must be the label's white background.
				Point origin = new Point(63, captionHeight + 40);
				Bitmap image = form.Image;
				Assert.Equal(Color.White.ToArgb(), image.GetPixel(origin.X + 1, origin.Y + 1).ToArgb());
				// The centre of the 40 x 20 gradient element after the same shift. With both
				// colours blue it must be exactly blue, so the gradient must cover the bounds set
				// after its colours.
				Assert.Equal(Color.Blue.ToArgb(), image.GetPixel(3 + 20, captionHeight + 10).ToArgb());
				bool text = false;
				// Any pixel with red below 100 in the 80 x 30 label area counts as the black text
				// drawn over white.
				for (int x = 0; x < 80; x++)
					for (int y = 0; y < 30; y++)
						text |= image.GetPixel(origin.X + x, origin.Y + y).R < 100;
				Assert.True(text);
			}
		}

		[Fact]
		public void RoutesMouseToTheElementUnderIt()
		{
			using (TestForm form = new TestForm())
			{
				Probe first = new Probe(), second = new Probe();
				first.ClipRectangle = new Rectangle(0, 0, 50, 20);
				second.ClipRectangle = new Rectangle(60, 0, 50, 20);
				form.Elements.Add(first);
				form.Elements.Add(second);
				int clicks = 0;
				second.Click += delegate { clicks++; };
				form.Load();

				// Two moves over first give enter then move, since the first move over an element
				// is reported as enter alone. Moving to second leaves first and enters it. Down
				// and up then go only to second, whose Click fires once.
				form.Mouse("move", 10, 10);
				form.Mouse("move", 12, 10);
				form.Mouse("move", 70, 10);
				form.Mouse("down", 70, 10);
				form.Mouse("up", 70, 10);
				form.Mouse("click", 70, 10);

				Assert.Equal(new[] { "enter", "move", "leave" }, first.Log);
				Assert.Equal(new[] { "enter", "down", "up" }, second.Log);
				Assert.Equal(1, clicks);
			}
		}

		[Fact]
		public void SetBitmapRefusesA24BitBitmap()
		{
			using (LayeredWindow window = new LayeredWindow())
			using (Bitmap bitmap = new Bitmap(4, 4, PixelFormat.Format24bppRgb))
				Assert.Throws<ArgumentException>(() => window.SetBitmap(bitmap));
		}
	}
}
