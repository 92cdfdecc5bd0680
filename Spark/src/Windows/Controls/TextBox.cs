/*
 * Passes each window message of a standard text box to Utility.ProcessMessage after default
 * handling.
 */
namespace Spark.Windows.Controls
{
    public class TextBox : System.Windows.Forms.TextBox
    {
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            base.WndProc(ref m);
            Utility.ProcessMessage(this, ref m);
        }
    }
}
