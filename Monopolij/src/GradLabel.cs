using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Monopolij
{
    /// <summary>
    /// A label whose background blends from BackColor into GradientColor along GradientMode. An
    /// Empty GradientColor paints a plain BackColor, and the text is placed by TextAlign.
    /// </summary>
    public class GradLabel : Label
    {
        private Color gradientColor = Color.Empty;
        private LinearGradientMode gradientMode = LinearGradientMode.Horizontal;

        [Category("Appearance")]
        public Color GradientColor
        {
            get { return gradientColor; }
            set
            {
                gradientColor = value;
                Invalidate();
            }
        }

        [Category("Appearance"), DefaultValue(LinearGradientMode.Horizontal)]
        public LinearGradientMode GradientMode
        {
            get { return gradientMode; }
            set
            {
                gradientMode = value;
                Invalidate();
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // LinearGradientBrush rejects an empty rectangle, so a label without size paints plainly.
            if (gradientColor == Color.Empty || Width == 0 || Height == 0)
            {
                base.OnPaintBackground(e);
                return;
            }

            using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, BackColor, gradientColor, gradientMode))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }
    }
}
