/*
 * Collects new-game settings from a fixed dialog with four player rows, of which the playerCount
 * spinner enables the first two to four. InitializeComponent builds the shared controls and calls
 * CreatePlayerRow once per row, and the constructor then runs the count handler so unused rows
 * start disabled. A shared handler keeps each row's picture in step with its avatar choice.
 * DoubleSalary, RemoteGame, RemoteHost and GetPlayers read the controls at the moment they are
 * called.
 */
namespace Monopolij
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Sets up a new game: 2 to 4 players, each with a name, an avatar and a network mark, double
    /// salary on GO, or joining a remote game. OK starts the game, Cancel cancels it.
    /// </summary>
    public class OptionsForm : Form
    {
        /// <summary>
        /// All four rows are always built; this count sizes the row arrays and caps playerCount,
        /// whose value only enables rows.
        /// </summary>
        private const int MaxPlayers = 4;

        private GradLabel titleLabel;
        private Label countLabel;
        private NumericUpDown playerCount;
        private PictureBox[] pictures = new PictureBox[MaxPlayers];
        private TextBox[] names = new TextBox[MaxPlayers];
        private ComboBox[] avatars = new ComboBox[MaxPlayers];
        private CheckBox[] networks = new CheckBox[MaxPlayers];
        private CheckBox doubleSalary;
        private CheckBox remoteGame;
        private TextBox remoteHost;
        private Button ok;
        private Button cancel;

        public OptionsForm()
        {
            InitializeComponent();
            // InitializeComponent sets the count to 2 before the ValueChanged handler is attached,
            // so this call is what disables rows 2 and 3 at start.
            playerCount_ValueChanged(this, EventArgs.Empty);
        }

        public bool DoubleSalary
        {
            get { return doubleSalary.Checked; }
        }

        public bool RemoteGame
        {
            get { return remoteGame.Checked; }
        }

        public string RemoteHost
        {
            get { return remoteHost.Text; }
        }

        /// <summary>
        /// The players of the chosen rows, indexed from 0. When joining a remote game only the first
        /// row, as a local player: the host sends the others.
        /// </summary>
        public List<Player> GetPlayers()
        {
            // Row i becomes the player with index i and keeps its avatar choice from 0 to 5; its
            // network mark counts only when not joining.
            int count = remoteGame.Checked ? 1 : (int)playerCount.Value;
            List<Player> players = new List<Player>(count);

            for (int i = 0; i < count; i++)
                players.Add(new Player(i, names[i].Text, networks[i].Checked && !remoteGame.Checked, avatars[i].SelectedIndex));

            return players;
        }

        private void playerCount_ValueChanged(object sender, EventArgs e)
        {
            // The decimal count enables the rows below it; for example, 3 enables rows 0 to 2.
            // Disabled rows keep their text and choices, and GetPlayers ignores them.
            for (int i = 0; i < MaxPlayers; i++)
                names[i].Enabled = avatars[i].Enabled = networks[i].Enabled = i < playerCount.Value;
        }

        private void avatar_SelectedIndexChanged(object sender, EventArgs e)
        {
            // One handler serves every row's combo box; the sender's position in avatars tells
            // which picture to update.
            int i = Array.IndexOf(avatars, sender);
            pictures[i].Image = Utility.GetAvatar(avatars[i].SelectedIndex);
        }

        private void remoteGame_CheckedChanged(object sender, EventArgs e)
        {
            remoteHost.Enabled = remoteGame.Checked;
        }

        #region *** init ***

        /// <summary>
        /// One row of player <paramref name="i"/>: avatar picture, name, avatar number and network
        /// mark; row i starts as "Player i+1" with avatar i.
        /// </summary>
        private void CreatePlayerRow(int i)
        {
            // Rows sit 40 pixels apart from 70, so row 3 ends at 222, above doubleSalary at 232.
            int top = 70 + i * 40;

            this.pictures[i] = new System.Windows.Forms.PictureBox();
            this.pictures[i].Location = new System.Drawing.Point(12, top);
            this.pictures[i].Name = "picture" + i;
            this.pictures[i].Size = new System.Drawing.Size(32, 32);
            this.pictures[i].SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;

            this.names[i] = new System.Windows.Forms.TextBox();
            this.names[i].Location = new System.Drawing.Point(52, top + 6);
            this.names[i].Name = "name" + i;
            this.names[i].Size = new System.Drawing.Size(140, 20);
            // Each row takes three tab stops, 1+3i to 3+3i, so row 3 ends at 12 and doubleSalary
            // continues at 13.
            this.names[i].TabIndex = 1 + i * 3;
            this.names[i].Text = "Player " + (i + 1);

            this.avatars[i] = new System.Windows.Forms.ComboBox();
            this.avatars[i].DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // The selected index, not the shown text, is the avatar number passed to
            // Utility.GetAvatar and to Player.
            this.avatars[i].Items.AddRange(new object[] { "1", "2", "3", "4", "5", "6" });
            this.avatars[i].Location = new System.Drawing.Point(200, top + 6);
            this.avatars[i].Name = "avatar" + i;
            this.avatars[i].Size = new System.Drawing.Size(60, 21);
            this.avatars[i].TabIndex = 2 + i * 3;
            this.avatars[i].SelectedIndexChanged += new System.EventHandler(this.avatar_SelectedIndexChanged);
            // Set after the handler is attached, so this runs it and loads the picture at once;
            // that needs pictures[i], created above.
            this.avatars[i].SelectedIndex = i;

            this.networks[i] = new System.Windows.Forms.CheckBox();
            this.networks[i].Location = new System.Drawing.Point(270, top + 6);
            this.networks[i].Name = "network" + i;
            this.networks[i].Size = new System.Drawing.Size(80, 20);
            this.networks[i].TabIndex = 3 + i * 3;
            this.networks[i].Text = "Network";

            this.Controls.Add(this.pictures[i]);
            this.Controls.Add(this.names[i]);
            this.Controls.Add(this.avatars[i]);
            this.Controls.Add(this.networks[i]);
        }

        private void InitializeComponent()
        {
            this.titleLabel = new GradLabel();
            this.countLabel = new System.Windows.Forms.Label();
            this.playerCount = new System.Windows.Forms.NumericUpDown();
            this.doubleSalary = new System.Windows.Forms.CheckBox();
            this.remoteGame = new System.Windows.Forms.CheckBox();
            this.remoteHost = new System.Windows.Forms.TextBox();
            this.ok = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.playerCount)).BeginInit();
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
            this.titleLabel.Size = new System.Drawing.Size(360, 30);
            this.titleLabel.Text = "New Game";
            this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // countLabel
            // 
            this.countLabel.Location = new System.Drawing.Point(12, 42);
            this.countLabel.Name = "countLabel";
            this.countLabel.Size = new System.Drawing.Size(110, 20);
            this.countLabel.Text = "Number of players:";
            // 
            // playerCount
            // 
            this.playerCount.Location = new System.Drawing.Point(125, 40);
            this.playerCount.Maximum = MaxPlayers;
            this.playerCount.Minimum = 2;
            this.playerCount.Name = "playerCount";
            this.playerCount.Size = new System.Drawing.Size(45, 20);
            this.playerCount.TabIndex = 0;
            this.playerCount.Value = 2;
            this.playerCount.ValueChanged += new System.EventHandler(this.playerCount_ValueChanged);
            // 
            // player rows
            // 
            for (int i = 0; i < MaxPlayers; i++)
                CreatePlayerRow(i);
            // 
            // doubleSalary
            // 
            this.doubleSalary.Location = new System.Drawing.Point(12, 232);
            this.doubleSalary.Name = "doubleSalary";
            this.doubleSalary.Size = new System.Drawing.Size(200, 20);
            this.doubleSalary.TabIndex = 13;
            this.doubleSalary.Text = "Double salary on GO";
            // 
            // remoteGame
            // 
            this.remoteGame.Location = new System.Drawing.Point(12, 258);
            this.remoteGame.Name = "remoteGame";
            this.remoteGame.Size = new System.Drawing.Size(150, 20);
            this.remoteGame.TabIndex = 14;
            this.remoteGame.Text = "Join a remote game at:";
            this.remoteGame.CheckedChanged += new System.EventHandler(this.remoteGame_CheckedChanged);
            // 
            // remoteHost
            // 
            this.remoteHost.Enabled = false;
            this.remoteHost.Location = new System.Drawing.Point(165, 257);
            this.remoteHost.Name = "remoteHost";
            this.remoteHost.Size = new System.Drawing.Size(183, 20);
            this.remoteHost.TabIndex = 15;
            this.remoteHost.Text = "localhost";
            // 
            // ok
            // 
            this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok.Location = new System.Drawing.Point(192, 292);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(75, 23);
            this.ok.TabIndex = 16;
            this.ok.Text = "OK";
            // 
            // cancel
            // 
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Location = new System.Drawing.Point(273, 292);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(75, 23);
            this.cancel.TabIndex = 17;
            this.cancel.Text = "Cancel";
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.ok;
            this.CancelButton = this.cancel;
            this.ClientSize = new System.Drawing.Size(360, 327);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.countLabel);
            this.Controls.Add(this.playerCount);
            this.Controls.Add(this.doubleSalary);
            this.Controls.Add(this.remoteGame);
            this.Controls.Add(this.remoteHost);
            this.Controls.Add(this.ok);
            this.Controls.Add(this.cancel);
            this.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Monopolij Options";
            ((System.ComponentModel.ISupportInitialize)(this.playerCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
