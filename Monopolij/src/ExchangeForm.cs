/*
 * Builds a two-sided trade and exposes its terms through IOffer, reading them from the controls
 * each time a property is read. StartWithPlayer fills side 1 from the starting player's holdings
 * and lists the other active players. Selecting one runs player2Box_SelectedIndexChanged, which
 * records player2 and fills side 2 from that player's holdings. StartWithOffer fills both sides
 * from a received Offer and disables every input, leaving only the two buttons, relabelled Accept
 * and Decline. One Start method has to run before the form is shown, since player1 and player2 are
 * set only through them.
 */
namespace Monopolij
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// A trade between two players: money, jail-free cards and estates each way. Player1 sets it
    /// up with another active player (StartWithPlayer), or Player2 accepts or declines one that
    /// came over the network (StartWithOffer). Side 1 is what Player1 gives, side 2 what Player2
    /// gives.
    /// </summary>
    public class ExchangeForm : Form, IOffer
    {
        /// <summary>
        /// Indexes into game.Players. Only the combo-box handler assigns player2, and both Start
        /// methods trigger it by selecting index 0.
        /// </summary>
        private Game game;
        private int player1, player2;

        private Label player2Label;
        private ComboBox player2Box;
        private Label give1Label;
        private Label give2Label;
        private Label fundsLabel;
        private NumericUpDown funds1;
        private NumericUpDown funds2;
        private Label jailLabel;
        private NumericUpDown jail1;
        private NumericUpDown jail2;
        private Label squaresLabel;
        private CheckedListBox squares1;
        private CheckedListBox squares2;
        private Button ok;
        private Button cancel;

        public ExchangeForm(Game game)
        {
            this.game = game;
            InitializeComponent();
        }

        #region *** IOffer ***

        public int Player1
        {
            get { return player1; }
        }

        public int Player2
        {
            get { return player2; }
        }

        public int Funds1
        {
            get { return (int)funds1.Value; }
        }

        public int Funds2
        {
            get { return (int)funds2.Value; }
        }

        public int Jail1
        {
            get { return (int)jail1.Value; }
        }

        public int Jail2
        {
            get { return (int)jail2.Value; }
        }

        /// <summary>
        /// The board indexes of the checked estates of side 1, in a new list at each call.
        /// </summary>
        public List<int> Squares1
        {
            get { return GetChecked(squares1); }
        }

        /// <summary>
        /// The board indexes of the checked estates of side 2, in a new list at each call.
        /// </summary>
        public List<int> Squares2
        {
            get { return GetChecked(squares2); }
        }

        #endregion

        /// <summary>
        /// Sets up a new trade of <paramref name="player"/> with the first other active player;
        /// each side may give up to all the money, jail cards and estates its player holds.
        /// </summary>
        public void StartWithPlayer(int player)
        {
            player1 = player;
            Player p1 = game.Players[player];

            SetEditable(true);
            player2Label.Text = "Trade with:";
            give1Label.Text = p1.PlayerName + " gives:";
            SetLimit(funds1, p1.Total);
            SetLimit(jail1, p1.JailFreeCards);
            FillOwned(squares1, player);

            player2Box.Items.Clear();
            foreach (Player p in game.Players)
                if (p.Active && p.Index != player)
                    player2Box.Items.Add(p);
            // After Clear the selection is -1, so setting 0 raises SelectedIndexChanged and fills
            // side 2 for the first listed player. With no other active player the list is empty
            // and this assignment throws.
            player2Box.SelectedIndex = 0;
        }

        /// <summary>
        /// Shows the terms of <paramref name="offer"/> read-only, for Player2 to accept (OK) or
        /// decline (Cancel).
        /// </summary>
        public void StartWithOffer(Offer offer)
        {
            player1 = offer.Player1;

            player2Box.Items.Clear();
            player2Box.Items.Add(game.Players[offer.Player2]);
            // The selection comes before SetTerm and ShowSquares because the handler it raises
            // resets funds2 and jail2 to 0 and refills squares2 with Player2's owned estates; the
            // calls below then overwrite these with the offer's terms.
            player2Box.SelectedIndex = 0;

            SetEditable(false);
            player2Label.Text = "Offer to:";
            give1Label.Text = game.Players[offer.Player1].PlayerName + " gives:";
            SetTerm(funds1, offer.Funds1);
            SetTerm(funds2, offer.Funds2);
            SetTerm(jail1, offer.Jail1);
            SetTerm(jail2, offer.Jail2);
            ShowSquares(squares1, offer.Squares1);
            ShowSquares(squares2, offer.Squares2);
        }

        private void player2Box_SelectedIndexChanged(object sender, EventArgs e)
        {
            Player p2 = (Player)player2Box.SelectedItem;
            // Choosing another partner drops any side 2 terms already entered: the limits reset
            // the values to 0 and the list is rebuilt unchecked.
            player2 = p2.Index;

            give2Label.Text = p2.PlayerName + " gives:";
            SetLimit(funds2, p2.Total);
            SetLimit(jail2, p2.JailFreeCards);
            FillOwned(squares2, player2);
        }

        private void SetEditable(bool editable)
        {
            // Disabled controls still show their values, so the offer stays readable but cannot be
            // changed; OK keeps DialogResult.OK whatever its caption.
            player2Box.Enabled = funds1.Enabled = funds2.Enabled = jail1.Enabled = jail2.Enabled =
                squares1.Enabled = squares2.Enabled = editable;
            ok.Text = editable ? "OK" : "Accept";
            cancel.Text = editable ? "Cancel" : "Decline";
        }

        /// <summary>
        /// Clears <paramref name="box"/> to 0 with at most <paramref name="max"/>.
        /// </summary>
        private static void SetLimit(NumericUpDown box, int max)
        {
            // Value is zeroed before Maximum is lowered. With a maximum of 0, as for a player
            // holding no jail cards, that side can give none.
            box.Value = 0;
            box.Maximum = max;
        }

        /// <summary>
        /// Shows <paramref name="value"/>; the maximum is raised first, as Value may not exceed it.
        /// </summary>
        private static void SetTerm(NumericUpDown box, int value)
        {
            box.Maximum = value;
            box.Value = value;
        }

        /// <summary>
        /// Lists the estates that <paramref name="player"/> owns, none checked.
        /// </summary>
        private void FillOwned(CheckedListBox box, int player)
        {
            // Clearing first keeps estates of an earlier partner out of the list; estates whose
            // Owner is not this index are skipped.
            box.Items.Clear();
            foreach (Square s in game.Squares)
            {
                EstateSquare es = s as EstateSquare;
                if (es != null && es.Owner == player)
                    box.Items.Add(es);
            }
        }

        /// <summary>
        /// Lists the estates at <paramref name="indexes"/>, all checked.
        /// </summary>
        private void ShowSquares(CheckedListBox box, List<int> indexes)
        {
            box.Items.Clear();
            foreach (int i in indexes)
                box.Items.Add(game.Squares[i], true);
        }

        private static List<int> GetChecked(CheckedListBox box)
        {
            List<int> indexes = new List<int>();
            // Only checked items are read; each is cast to EstateSquare and contributes its board
            // Index.
            foreach (EstateSquare es in box.CheckedItems)
                indexes.Add(es.Index);
            return indexes;
        }

        #region *** init ***

        private void InitializeComponent()
        {
            this.player2Label = new System.Windows.Forms.Label();
            this.player2Box = new System.Windows.Forms.ComboBox();
            this.give1Label = new System.Windows.Forms.Label();
            this.give2Label = new System.Windows.Forms.Label();
            this.fundsLabel = new System.Windows.Forms.Label();
            this.funds1 = new System.Windows.Forms.NumericUpDown();
            this.funds2 = new System.Windows.Forms.NumericUpDown();
            this.jailLabel = new System.Windows.Forms.Label();
            this.jail1 = new System.Windows.Forms.NumericUpDown();
            this.jail2 = new System.Windows.Forms.NumericUpDown();
            this.squaresLabel = new System.Windows.Forms.Label();
            this.squares1 = new System.Windows.Forms.CheckedListBox();
            this.squares2 = new System.Windows.Forms.CheckedListBox();
            this.ok = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.funds1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.funds2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.jail1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.jail2)).BeginInit();
            this.SuspendLayout();
            // 
            // player2Label
            // 
            this.player2Label.Location = new System.Drawing.Point(12, 15);
            this.player2Label.Name = "player2Label";
            this.player2Label.Size = new System.Drawing.Size(75, 20);
            // 
            // player2Box
            // 
            this.player2Box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.player2Box.Location = new System.Drawing.Point(90, 12);
            this.player2Box.Name = "player2Box";
            this.player2Box.Size = new System.Drawing.Size(160, 21);
            this.player2Box.TabIndex = 0;
            this.player2Box.SelectedIndexChanged += new System.EventHandler(this.player2Box_SelectedIndexChanged);
            // 
            // give1Label
            // 
            this.give1Label.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Bold);
            this.give1Label.Location = new System.Drawing.Point(90, 45);
            this.give1Label.Name = "give1Label";
            this.give1Label.Size = new System.Drawing.Size(160, 20);
            // 
            // give2Label
            // 
            this.give2Label.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Bold);
            this.give2Label.Location = new System.Drawing.Point(260, 45);
            this.give2Label.Name = "give2Label";
            this.give2Label.Size = new System.Drawing.Size(160, 20);
            // 
            // fundsLabel
            // 
            this.fundsLabel.Location = new System.Drawing.Point(12, 70);
            this.fundsLabel.Name = "fundsLabel";
            this.fundsLabel.Size = new System.Drawing.Size(75, 20);
            this.fundsLabel.Text = "Money ($):";
            // 
            // funds1
            // 
            this.funds1.Location = new System.Drawing.Point(90, 68);
            this.funds1.Name = "funds1";
            this.funds1.Size = new System.Drawing.Size(160, 20);
            this.funds1.TabIndex = 1;
            // 
            // funds2
            // 
            this.funds2.Location = new System.Drawing.Point(260, 68);
            this.funds2.Name = "funds2";
            this.funds2.Size = new System.Drawing.Size(160, 20);
            this.funds2.TabIndex = 4;
            // 
            // jailLabel
            // 
            this.jailLabel.Location = new System.Drawing.Point(12, 98);
            this.jailLabel.Name = "jailLabel";
            this.jailLabel.Size = new System.Drawing.Size(75, 20);
            this.jailLabel.Text = "Jail cards:";
            // 
            // jail1
            // 
            this.jail1.Location = new System.Drawing.Point(90, 96);
            this.jail1.Name = "jail1";
            this.jail1.Size = new System.Drawing.Size(160, 20);
            this.jail1.TabIndex = 2;
            // 
            // jail2
            // 
            this.jail2.Location = new System.Drawing.Point(260, 96);
            this.jail2.Name = "jail2";
            this.jail2.Size = new System.Drawing.Size(160, 20);
            this.jail2.TabIndex = 5;
            // 
            // squaresLabel
            // 
            this.squaresLabel.Location = new System.Drawing.Point(12, 126);
            this.squaresLabel.Name = "squaresLabel";
            this.squaresLabel.Size = new System.Drawing.Size(75, 20);
            this.squaresLabel.Text = "Estates:";
            // 
            // squares1
            // 
            this.squares1.CheckOnClick = true;
            this.squares1.Location = new System.Drawing.Point(90, 124);
            this.squares1.Name = "squares1";
            this.squares1.Size = new System.Drawing.Size(160, 140);
            this.squares1.TabIndex = 3;
            // 
            // squares2
            // 
            this.squares2.CheckOnClick = true;
            this.squares2.Location = new System.Drawing.Point(260, 124);
            this.squares2.Name = "squares2";
            this.squares2.Size = new System.Drawing.Size(160, 140);
            this.squares2.TabIndex = 6;
            // 
            // ok
            // 
            this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok.Location = new System.Drawing.Point(264, 276);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(75, 23);
            this.ok.TabIndex = 7;
            // 
            // cancel
            // 
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Location = new System.Drawing.Point(345, 276);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(75, 23);
            this.cancel.TabIndex = 8;
            // 
            // ExchangeForm
            // 
            this.AcceptButton = this.ok;
            this.CancelButton = this.cancel;
            this.ClientSize = new System.Drawing.Size(432, 311);
            this.Controls.Add(this.player2Label);
            this.Controls.Add(this.player2Box);
            this.Controls.Add(this.give1Label);
            this.Controls.Add(this.give2Label);
            this.Controls.Add(this.fundsLabel);
            this.Controls.Add(this.funds1);
            this.Controls.Add(this.funds2);
            this.Controls.Add(this.jailLabel);
            this.Controls.Add(this.jail1);
            this.Controls.Add(this.jail2);
            this.Controls.Add(this.squaresLabel);
            this.Controls.Add(this.squares1);
            this.Controls.Add(this.squares2);
            this.Controls.Add(this.ok);
            this.Controls.Add(this.cancel);
            this.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExchangeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Exchange";
            ((System.ComponentModel.ISupportInitialize)(this.funds1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.funds2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.jail1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.jail2)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
