/*
 * A combo box that redraws itself into its owning LayeredForm's bitmap after each mouse or
 * keyboard message, so the composed window shows its changed look.
 */
using System.Windows.Forms;

namespace Spark.Windows.Controls
{
    public class ComboBox: System.Windows.Forms.ComboBox
    {
        protected override void WndProc(ref Message m)
        {
            // The base handler runs first, so the snapshot taken afterwards already reflects the
            // input.
            base.WndProc(ref m);
            Utility.ProcessMessage(this, ref m);
        }

    }

    internal static class Utility
    {
        public static void ProcessMessage(Control control, ref Message m)
        {
            // Did this control get mouse or keyboard input?
            if (m.Msg >= 0x200 && m.Msg <= 0x20D || m.Msg >= 0x100 && m.Msg <= 0x109)
            {
                // Forms that are not LayeredForm are skipped; passing true makes the form push its
                // bitmap right away.
                LayeredForm form = control.FindForm() as LayeredForm;
                if (form != null)
                    form.CreateSingleControl(control, true);
            }
        }
    }
}
