using System.Windows.Forms;

using Spark.Windows.Elements;

namespace Spark.Windows.Controls {
	/// <summary>
	/// The Button control inherited from a regular Button.
	/// </summary>
	public class Button : System.Windows.Forms.Button {
		/// <summary>
		/// Windows message handler
		/// </summary>
		/// <param name="m"></param>
		protected override void WndProc(ref Message m) {
			// The base control handles the message first, then the shared handler sees it.
			base.WndProc(ref m);

			Utility.ProcessMessage(this, ref m);
		}
	}
}
