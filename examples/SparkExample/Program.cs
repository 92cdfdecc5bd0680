using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Spark.Drawing;
using Spark.Drawing.Effects;
using Spark.Windows;
using Spark.Windows.Elements;

/// <summary>
/// Shows Spark's layered form with its elements and controls, and a blurred image in a layered
/// window, then closes itself. With arguments it sends an SMS instead.
/// </summary>
static partial class Program
{
	[STAThread]
	static void Main(string[] args)
	{
		if (args.Length > 0)
		{
			SendSms(args);
			return;
		}

		Application.EnableVisualStyles();

		LayeredForm form = new LayeredForm();
		form.Text = "Spark example";
		form.BaseColor = Color.SteelBlue;
		form.Size = new Size(360, 240);

		// Elements: a gradient label and a button that changes the label's text.
		GradLabel label = new GradLabel();
		label.ClipRectangle = new Rectangle(10, 10, 220, 30);
		label.BackColor = Color.White;
		label.GradientColor = Color.LightSkyBlue;
		label.Text = "Spark elements";
		form.Elements.Add(label);

		Spark.Windows.Elements.Button elementButton = new Spark.Windows.Elements.Button();
		elementButton.ClipRectangle = new Rectangle(240, 10, 90, 30);
		elementButton.Click += delegate
		{
			Console.WriteLine("clicked");
			label.Text = "Element button clicked";
		};
		form.Elements.Add(elementButton);

		// Spark controls, redrawn into the layered image on input.
		Spark.Windows.Controls.TextBox textBox = new Spark.Windows.Controls.TextBox();
		textBox.SetBounds(10, 55, 150, 24);
		textBox.Text = "TextBox";
		Spark.Windows.Controls.ComboBox comboBox = new Spark.Windows.Controls.ComboBox();
		comboBox.SetBounds(170, 55, 160, 24);
		comboBox.Items.AddRange(new object[] { "One", "Two", "Three" });
		comboBox.SelectedIndex = 0;
		Spark.Windows.Controls.Button button = new Spark.Windows.Controls.Button();
		button.SetBounds(10, 90, 150, 28);
		button.Text = "Spark button";
		button.Click += delegate { Console.WriteLine("control button clicked"); };
		form.Controls.AddRange(new Control[] { textBox, comboBox, button });

		// A rounded red square with transparency around it, blurred and shown at 80% opacity.
		Bitmap image = new Bitmap(160, 160, PixelFormat.Format32bppArgb);
		using (Graphics g = Graphics.FromImage(image))
			new ExtendedGraphics(g).FillRoundRectangle(Brushes.Red, 30, 30, 100, 100, 20);
		using (FastBitmap fast = new FastBitmap(image))
			Blur.ApplyTo(fast, 8, 8);
		LayeredWindow window = new LayeredWindow();
		window.Show();
		window.SetBitmap(image, 204);
		Console.WriteLine("blurred image shown: centre {0}, edge {1}, corner {2}",
			image.GetPixel(80, 80), image.GetPixel(30, 80), image.GetPixel(0, 0));

		Timer timer = new Timer();
		timer.Interval = 5000;
		timer.Tick += delegate { window.Close(); form.Close(); };
		form.Shown += delegate
		{
			Console.WriteLine("layered form shown with {0} elements and {1} controls", form.Elements.Count, form.Controls.Count);
			timer.Start();
		};
		Application.Run(form);
		Console.WriteLine("closed");
	}
}
