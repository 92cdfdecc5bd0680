/*
 * A fixed dialog with a gradient title and a short description; Enter and Escape both press OK,
 * which closes it with DialogResult.OK.
 */
namespace Monopolij
{
    using System.Windows.Forms;

    /// <summary>
    /// Names the program and tells what it is; OK closes it.
    /// </summary>
    public class AboutForm : Form
    {
        private GradLabel titleLabel;
        private Label textLabel;
        private Button ok;

        public AboutForm()
        {
            InitializeComponent();
        }

        #region *** init ***

        private void InitializeComponent()
        {
            this.titleLabel = new GradLabel();
            this.textLabel = new System.Windows.Forms.Label();
            this.ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            this.titleLabel.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.titleLabel.Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Bold);
            this.titleLabel.ForeColor = System.Drawing.Color.White;
            this.titleLabel.GradientColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.titleLabel.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.titleLabel.Location = new System.Drawing.Point(0, 0);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(320, 36);
            this.titleLabel.Text = "Monopolij: PDC\'05 Edition";
            this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textLabel
            // 
            this.textLabel.Location = new System.Drawing.Point(12, 48);
            this.textLabel.Name = "textLabel";
            this.textLabel.Size = new System.Drawing.Size(296, 60);
            this.textLabel.Text = "A board game of buying and renting estates for 2 to 4 players, " +
                "at one table or over the network.";
            // 
            // ok
            // 
            this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok.Location = new System.Drawing.Point(233, 114);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(75, 23);
            this.ok.TabIndex = 0;
            this.ok.Text = "OK";
            // 
            // AboutForm
            // 
            this.AcceptButton = this.ok;
            this.CancelButton = this.ok;
            this.ClientSize = new System.Drawing.Size(320, 149);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.textLabel);
            this.Controls.Add(this.ok);
            this.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About Monopolij";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
