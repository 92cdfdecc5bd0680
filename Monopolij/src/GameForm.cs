/*
 * Runs one board game per window, in one of three modes: purely local, as a host serving network
 * players, or as a client joined to a remote host. On load it shows an options dialog, builds the
 * squares and card decks from an embedded XML resource, creates the Game and subscribes to its
 * events. In host or client mode it starts a background thread for the network object and waits to
 * add the board controls until every seat is known. Each action (roll, buy, mortgage/sell, trade,
 * forfeit) goes through a Handle method that first sends a message when this table owns the
 * current turn, then applies the action locally. Incoming messages are moved to the UI thread and
 * replayed through the same Handle methods, so every table applies the same steps in the same
 * order. dice1Value/dice2Value carry received dice into the next roll, and currentOffer is
 * assembled piece by piece from offer messages.
 */
namespace Monopolij
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;

    using Monopolij.Remoting;
    using Monopolij.Properties;
    using Message = Monopolij.Remoting.Message;

    public class GameForm : Form
    {
        #region *** members

        /// <summary>
        /// The game being played, replaced by CreateNewGame at each new game; nearly every handler
        /// reads it.
        /// </summary>
        private Game game;
        /// <summary>
        /// Created in AddGameControls, so in network modes it is null until all seats are filled;
        /// its SelectedSquare is the square that Buy and Sell act on, including when they are
        /// replayed from messages.
        /// </summary>
        private Board board;
        private Players playersControl;
        /// <summary>
        /// Trade dialog reused for the whole game, created in AddGameControls and disposed in
        /// CleanBoard.
        /// </summary>
        private ExchangeForm exchangeForm;

        /// <summary>
        /// Runs the server's or client's Start loop; network events therefore arrive off the UI
        /// thread and each handler re-enters itself through Invoke.
        /// </summary>
        private Thread csThread;
        private GameServer server;
        private GameClient client;

        /// <summary>
        /// Trade assembled from incoming OfferStart, TransferFunds, TransferJailCard, GiveLot and
        /// ReceiveLot messages; OfferEnd shows it, OfferAccept applies it and OfferDecline clears
        /// it. All messages after OfferStart dereference it, so an OfferStart has to come first.
        /// </summary>
        private Offer currentOffer;
        /// <summary>
        /// On a client, the seat the host assigned through PlayerNumber; compared with
        /// game.CurrentPlayer to tell whether the turn belongs to this table.
        /// </summary>
        private int myPlayerIndex;
        /// <summary>
        /// Number of Player messages a client has received; when it reaches the seat count the
        /// board controls are added. CleanBoard resets it to zero.
        /// </summary>
        private int addPlayer;

        /// <summary>
        /// Dice taken from a received Roll message, or -1 when none is pending. RollDice copies
        /// them onto the dice and resets this field, and HandleRoll reads it to know the roll came
        /// from a message; dice2Value matters only while this one is not -1.
        /// </summary>
        private int dice1Value = -1;
        private int dice2Value = -1;
        /// <summary>
        /// True while HandleRoll runs, so ShowInfo calls made from game events during the turn keep
        /// Buy and Mortgage disabled.
        /// </summary>
        private bool inTurn;

        /// <summary>
        /// Set on the host when any options player is a network player; it decides whether actions
        /// are broadcast and whether CleanRemoting stops the server.
        /// </summary>
        private bool isRemoted;
        private bool isClient;

        private IContainer components;
        private SplitContainer split;
        private Button roll;
        private TextBox logBox;
        private Button buy;
        private Button mortgage;
        /// <summary>
        /// Indexed by the integer value of game.RollStatus in SetRollText, so its order must follow
        /// that enum's numeric values; a status of 1 shows "Finish Move".
        /// </summary>
        private static readonly string[] rollButtonText = new string[] { "Roll", "Finish Move", "Pay Debt" };
        private TableLayoutPanel tableLayoutPanel1;
        private GradLabel gradLabel2;
        private GradLabel infoLabel;
        private GradLabel gradLabel3;
        private GradLabel infoTitleLabel;
        private GradLabel gradLabel1;
        private Dice dice2;
        private Dice dice1;
        private Panel playersPanel;
        private Button exchange;
        private Button forfeit;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel statusLabel;
        private Button about;
        #endregion

        /// <summary>
        /// Hooks the thread-exception handler before anything else, so an unhandled exception on
        /// the UI thread shows a message box instead of ending the process. The splash screen is
        /// modal, so the controls are created only after it closes.
        /// </summary>
        public GameForm()
        {
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

            this.Icon = Resources.Monopolij;

            SplashForm splash = new SplashForm();
            splash.ShowDialog();

            InitializeComponent();
        }

        /// <summary>
        /// Shows the full exception text, stack trace included.
        /// </summary>
        void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.ToString());
        }

        #region *** overrides

        /// <summary>
        /// Setup runs before base.OnLoad, so the options dialog appears, and may exit the
        /// application, before the Load event reaches other handlers.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            CreateNewGame();

            base.OnLoad(e);
        }

        /// <summary>
        /// Stops a running server before the window closes.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            CleanRemoting();

            base.OnClosing(e);
        }

        #endregion

        #region *** various routines ***

        /// <summary>
        /// Only the host owns a server. Any exception from Stop is swallowed, so closing or
        /// starting a new game carries on regardless.
        /// </summary>
        private void CleanRemoting()
        {
            if (isRemoted)
            {
                try
                {
                    server.Stop();
                }
                catch { }
            }
        }

        /// <summary>
        /// Cancelling the options dialog exits the application and returns at once, so nothing
        /// below runs.
        /// </summary>
        private void CreateNewGame()
        {
            OptionsForm options = new OptionsForm();
            if (options.ShowDialog(this) == DialogResult.Cancel)
            {
                Application.Exit();
                return;
            }

            Dictionary<string, List<Square>> cityTable;
            Square[] squares;
            Card[] chance;
            Card[] chest;
            // Builds a fresh set of squares and cards for each game, so no ownership or houses
            // carry over from a previous one.
            ParseBoard(out cityTable, out squares, out chance, out chest);

            Player[] players = options.GetPlayers().ToArray();
            List<int> netPlayers = new List<int>();

            // Each player starts with Game.StartMoney and is marked on square 0 through the
            // square's indexer, keyed by player index. The indices of network seats are collected
            // for the server.
            for (int i = 0; i < players.Length; i++)
            {
                players[i].Total = Game.StartMoney;
                squares[0][i] = true;
                if (players[i].NetPlayer)
                {
                    netPlayers.Add(i);
                    isRemoted = true;
                }
            }

            game = new Game(squares, cityTable, players, chance, chest,
                            options.DoubleSalary);
            // These subscriptions are made on each new Game object, so a later game gets its own
            // set.
            game.Log += new EventHandler<LogEventArgs>(game_Log);
            game.RollStatusChanged += new EventHandler(game_RollStatusChanged);
            game.PlayerMoved += new EventHandler(game_PlayerMoved);
            game.GotoJail += new EventHandler(game_GotoJail);
            game.GameEnded += new EventHandler<PlayerEventArgs>(game_GameEnded);

            // Host mode: the buttons stay off and the board is not added until
            // server_ClientsConnected reports that all clients have joined.
            if (isRemoted)
            {
                server = new GameServer(netPlayers, players.Length);
                server.Exception += new EventHandler<ExceptionEventArgs>(server_Exception);
                server.ClientsConnected += new EventHandler(server_ClientsConnected);
                server.ClientDisconnected += new EventHandler<ClientEventArgs>(server_ClientDisconnected);
                server.MessageReceived += new EventHandler<MessageEventArgs>(server_MessageReceived);

                // server.Start runs on its own thread so the window stays responsive while it
                // waits.
                csThread = new Thread(server.Start);
                csThread.Start();

                SetStatusText("Waiting for clients to connect...");
                this.Text += " (Server)";
                roll.Enabled = forfeit.Enabled = exchange.Enabled = false;
                return;
            }
            else
                if (options.RemoteGame)
                {
                    // Client mode: the options players are replaced when PlayerNumber arrives, and
                    // the board appears only after a Player message has arrived for every seat.
                    roll.Enabled = forfeit.Enabled = exchange.Enabled = false;
                    isClient = true;
                    client = new GameClient(options.RemoteHost);
                    client.ClientConnected += new EventHandler(client_ClientConnected);
                    client.ClientDisconnected += new EventHandler(client_ClientDisconnected);
                    client.MessageReceived += new EventHandler<MessageEventArgs>(client_MessageReceived);

                    csThread = new Thread(client.Start);
                    csThread.Start();

                    this.Text += " (Client)";
                    return;
                }

            // Only a purely local game reaches this point, and it shows the board immediately.
            Utility.PlaySound("entry");
            
            AddGameControls();
        }

        /// <summary>
        /// Raised on the network thread; Invoke calls this method again on the UI thread, so the
        /// message box is owned by the form.
        /// </summary>
        private void server_Exception(object sender, ExceptionEventArgs e)
        {
            if (this.InvokeRequired) {
                this.Invoke(new EventHandler<ExceptionEventArgs>(server_Exception), sender, e);
                return;
            }

            MessageBox.Show(this, e.Exception.ToString());
        }

        /// <summary>
        /// Called once per game, after the Game exists and, in network modes, after every seat is
        /// filled; SetButtons at the end reads game.Players[game.CurrentPlayer], so that seat must
        /// not be null.
        /// </summary>
        private void AddGameControls()
        {
            exchangeForm = new ExchangeForm(game);

            board = new Board(game);
            board.Dock = DockStyle.Fill;
            board.BackColor = Color.FromArgb(192, 220, 224);
            board.BackgroundImage = Resources.PDC;
            board.BackgroundImageLayout = ImageLayout.Zoom;
            // A click only shows the square's details and selects it; Buy and Mortgage then act on
            // board.SelectedSquare.
            board.SquareClick += new EventHandler<SquareEventArgs>(board_SquareClick);
            split.Panel1.Controls.Add(board);

            playersControl = new Players(game);
            playersControl.Dock = DockStyle.Fill;
            playersPanel.Controls.Add(playersControl);
            SetButtons();
        }

        #endregion

        #region *** client events ***

        /// <summary>
        /// After the Invoke hop, processing runs on the UI thread, so game state is changed only
        /// there.
        /// </summary>
        private void client_MessageReceived(object sender, MessageEventArgs e)
        {
            if (this.InvokeRequired) {
                this.Invoke(new EventHandler<MessageEventArgs>(client_MessageReceived), sender, e);
                return;
            }

            if (!e.Message.IsValid)
                ProcessClientMessage(e.Message);
        }

        /// <summary>
        /// Applies a host message on a client. A client forwards nothing; besides the turn and
        /// trade messages it handles PlayerNumber and Player, which fill the seats, and Forfeit,
        /// which names a seat to remove.
        /// </summary>
        private void ProcessClientMessage(Message message)
        {
            int index;
            Player player;

            switch (message.MessageType)
            {
                case MessageType.Roll:
                    // Parameters are dice1, dice2, chest card and chance card, in the order
                    // HandleRoll sends them. For a message "3, 5, 2, 7" the dice are set to 3 and
                    // 5 and SetNextCard(2, 7) is called; HandleRoll then skips drawing its own
                    // cards.
                    dice1Value = Convert.ToInt32(message.Parameters[0]);
                    dice2Value = Convert.ToInt32(message.Parameters[1]);
                    game.SetNextCard(Convert.ToInt32(message.Parameters[2]), Convert.ToInt32(message.Parameters[3]));

                    HandleRoll();
                    break;
                // These carry no data; HandleRoll advances according to the local RollStatus,
                // which relies on it matching the sender's.
                case MessageType.FinishTurn:
                case MessageType.PayDebt:
                    HandleRoll();
                    break;
                case MessageType.Buy:
                    index = Convert.ToInt32(message.Parameters[0]);
                    // Out-of-range indices are ignored. Otherwise the square is selected first
                    // because HandleBuy acts on board.SelectedSquare.
                    if (index < 0 || index >= game.Squares.Length)
                        break;
                    board.SelectedSquare = game.Squares[index];
                    HandleBuy();
                    break;
                case MessageType.Sell:
                    index = Convert.ToInt32(message.Parameters[0]);
                    if (index < 0 || index >= game.Squares.Length)
                        break;
                    board.SelectedSquare = game.Squares[index];
                    HandleSell();
                    break;
                // ForfeitSelf removes whoever is current; Forfeit names a seat explicitly, as the
                // host does for a dropped client.
                case MessageType.ForfeitSelf:
                    HandleForfeit();
                    break;
                case MessageType.Forfeit:
                    index = Convert.ToInt32(message.Parameters[0]);
                    if (IsPlayerIndex(index))
                        ForfeitPlayer(index);
                    break;
                // Fills one seat. The third constructor argument is true for every seat except
                // this table's own, so turns of the other seats leave the local buttons disabled.
                case MessageType.Player:
                    index = Convert.ToInt32(message.Parameters[0]);
                    if (!IsPlayerIndex(index))
                        break;

                    player = new Player(index, message.Parameters[1], myPlayerIndex != index, Convert.ToInt32(message.Parameters[2]));
                    player.Total = Game.StartMoney;
                    game.Players[index] = player;
                    game.Squares[0][index] = true;

                    // With three seats, the third Player message makes the count equal to
                    // game.Players.Length and the board is built.
                    addPlayer++;
                    if (addPlayer == game.Players.Length)
                    {
                        AddGameControls();

                        SetRollText();
                    }
                    break;
                // Must arrive before any Player message because it allocates game.Players with the
                // host's seat count; an index outside 0 to count-1 changes nothing.
                case MessageType.PlayerNumber:
                    index = Convert.ToInt32(message.Parameters[0]);
                    int playerCount = Convert.ToInt32(message.Parameters[1]);
                    if (index < 0 || playerCount <= index)
                        break;
                    myPlayerIndex = index;
                    game.Players = new Player[playerCount];
                    break;
                // Starts a new offer from the current player to the named seat; the messages that
                // follow fill in its contents.
                case MessageType.OfferStart:
                    index = Convert.ToInt32(message.Parameters[0]);
                    if (!IsPlayerIndex(index))
                        break;
                    currentOffer = new Offer();
                    currentOffer.Player1 = game.CurrentPlayer;
                    currentOffer.Player2 = index;
                    break;
                case MessageType.OfferEnd:
                    HandleOffer();
                    break;
                case MessageType.TransferFunds:
                    currentOffer.Funds1 = Convert.ToInt32(message.Parameters[0]);
                    currentOffer.Funds2 = Convert.ToInt32(message.Parameters[1]);
                    break;
                case MessageType.TransferJailCard:
                    currentOffer.Jail1 = Convert.ToInt32(message.Parameters[0]);
                    currentOffer.Jail2 = Convert.ToInt32(message.Parameters[1]);
                    break;
                case MessageType.GiveLot:
                    index = Convert.ToInt32(message.Parameters[0]);
                    if (IsEstateIndex(index))
                        currentOffer.Squares1.Add(index);
                    break;
                case MessageType.ReceiveLot:
                    index = Convert.ToInt32(message.Parameters[0]);
                    if (IsEstateIndex(index))
                        currentOffer.Squares2.Add(index);
                    break;
                case MessageType.OfferAccept:
                    // The receiving table has already applied the trade in HandleOffer; every
                    // other table applies it here.
                    MakeExchange(currentOffer);
                    SetButtons();
                    break;
                // Dropping the offer restores the roll button, which the offering table had turned
                // off while it waited.
                case MessageType.OfferDecline:
                    currentOffer = null;
                    SetRollText();
                    SetButtons();
                    break;
            }
        }

        /// <summary>
        /// False while game.Players is still null, before PlayerNumber has arrived on a client.
        /// </summary>
        private bool IsPlayerIndex(int index)
        {
            return game.Players != null && index >= 0 && index < game.Players.Length;
        }

        /// <summary>
        /// Only estate squares can change owner in a trade; MakeExchange casts every listed index
        /// to EstateSquare, so other squares are filtered out here.
        /// </summary>
        private bool IsEstateIndex(int index)
        {
            return index >= 0 && index < game.Squares.Length && game.Squares[index] is EstateSquare;
        }

        private void client_ClientDisconnected(object sender, EventArgs e)
        {
            if (this.InvokeRequired) {
                this.Invoke(new EventHandler(client_ClientDisconnected), sender, e);
                return;
            }

            MessageBox.Show("Disconnected!");
        }

        /// <summary>
        /// client.StartRunning is called only after the connection is reported.
        /// </summary>
        private void client_ClientConnected(object sender, EventArgs e)
        {
            if (this.InvokeRequired) {
                this.Invoke(new EventHandler(client_ClientConnected), sender, e);
                return;
            }

            SetStatusText("Connected.");
            client.StartRunning();
        }

        private void SetStatusText(string text)
        {
            statusLabel.Text = text;
        }

        #endregion

        #region *** server events ***

        /// <summary>
        /// e.PlayerIndex names the seat whose connection delivered the message.
        /// </summary>
        private void server_MessageReceived(object sender, MessageEventArgs e)
        {
            if (this.InvokeRequired) {
                this.Invoke(new EventHandler<MessageEventArgs>(server_MessageReceived), sender, e);
                return;
            }

            if (!e.Message.IsValid)
                ProcessServerMessage(e.PlayerIndex, e.Message);
        }

        /// <summary>
        /// Host side. Every typed message is relayed to the other clients, with the sender's index
        /// passed along, before it is applied locally, so all tables see the same sequence of
        /// actions.
        /// </summary>
        private void ProcessServerMessage(int playerIndex, Message message)
        {
            int squareIndex;

            if (message.MessageType != MessageType.None)
                server.SendToAll(message.RawData, playerIndex);

            switch (message.MessageType)
            {
                case MessageType.Roll:
                    dice1Value = Convert.ToInt32(message.Parameters[0]);
                    dice2Value = Convert.ToInt32(message.Parameters[1]);
                    game.SetNextCard(Convert.ToInt32(message.Parameters[2]), Convert.ToInt32(message.Parameters[3]));

                    HandleRoll();
                    break;
                case MessageType.FinishTurn:
                case MessageType.PayDebt:
                    HandleRoll();
                    break;
                case MessageType.ForfeitSelf:
                    HandleForfeit();
                    break;
                case MessageType.Sell:
                    squareIndex = Convert.ToInt32(message.Parameters[0]);
                    if (squareIndex < 0 || squareIndex >= game.Squares.Length)
                        break;
                    board.SelectedSquare = game.Squares[squareIndex];
                    HandleSell();
                    break;
                case MessageType.Buy:
                    squareIndex = Convert.ToInt32(message.Parameters[0]);
                    if (squareIndex < 0 || squareIndex >= game.Squares.Length)
                        break;
                    board.SelectedSquare = game.Squares[squareIndex];
                    HandleBuy();
                    break;
                // On the host a client names its own seat: the seat comes from the connection's
                // index, not from the message, and only the name and avatar change.
                case MessageType.Player:
                    Player p = game.Players[playerIndex];
                    p.PlayerName = message.Parameters[0];
                    p.AvatarIndex = Convert.ToInt32(message.Parameters[1]);
                    break;
                case MessageType.OfferStart:
                    int player2 = Convert.ToInt32(message.Parameters[0]);
                    if (!IsPlayerIndex(player2))
                        break;
                    currentOffer = new Offer();
                    currentOffer.Player1 = game.CurrentPlayer;
                    currentOffer.Player2 = player2;
                    break;
                case MessageType.OfferEnd:
                    HandleOffer();
                    break;
                case MessageType.TransferFunds:
                    currentOffer.Funds1 = Convert.ToInt32(message.Parameters[0]);
                    currentOffer.Funds2 = Convert.ToInt32(message.Parameters[1]);
                    break;
                case MessageType.TransferJailCard:
                    currentOffer.Jail1 = Convert.ToInt32(message.Parameters[0]);
                    currentOffer.Jail2 = Convert.ToInt32(message.Parameters[1]);
                    break;
                case MessageType.GiveLot:
                    squareIndex = Convert.ToInt32(message.Parameters[0]);
                    if (IsEstateIndex(squareIndex))
                        currentOffer.Squares1.Add(squareIndex);
                    break;
                case MessageType.ReceiveLot:
                    squareIndex = Convert.ToInt32(message.Parameters[0]);
                    if (IsEstateIndex(squareIndex))
                        currentOffer.Squares2.Add(squareIndex);
                    break;
                case MessageType.OfferAccept:
                    MakeExchange(currentOffer);
                    SetButtons();
                    break;
                case MessageType.OfferDecline:
                    currentOffer = null;
                    SetRollText();
                    SetButtons();
                    break;
            }
        }

        /// <summary>
        /// Runs at OfferEnd on every table. Only the table where the recipient is not a network
        /// player, that is, the table that seats the recipient locally, shows the dialog. Accepting
        /// applies the exchange here; the other tables apply it when OfferAccept reaches them.
        /// </summary>
        private void HandleOffer()
        {
            if (!game.Players[currentOffer.Player2].NetPlayer)
            {
                exchangeForm.StartWithOffer(currentOffer);
                string forward;
                if (exchangeForm.ShowDialog(this) == DialogResult.OK)
                {
                    forward = Message.Create(MessageType.OfferAccept);
                    MakeExchange(currentOffer);
                }
                else
                    forward = Message.Create(MessageType.OfferDecline);

                // A client sends its answer to the host, which relays it through
                // ProcessServerMessage; the host broadcasts its own answer directly.
                if (isClient)
                    client.SendMessage(forward);
                else
                    server.SendToAll(forward);
            }
        }

        /// <summary>
        /// A dropped client's seat is forfeited everywhere: the Forfeit message goes out first,
        /// then the seat is forfeited locally.
        /// </summary>
        private void server_ClientDisconnected(object sender, ClientEventArgs e)
        {
            if (this.InvokeRequired) {
                this.Invoke(new EventHandler<ClientEventArgs>(server_ClientDisconnected), sender, e);
                return;
            }

            SetStatusText("Client " + e.Client + " disconnected.");
            server.SendToAll(Message.Create(MessageType.Forfeit, e.Client));
            ForfeitPlayer(e.Client);
        }

        /// <summary>
        /// Each network seat gets one Player message for every seat. With two remote seats in a
        /// four-player game that is eight messages, and each client counts its four to reach the
        /// seat count and build its board.
        /// </summary>
        private void server_ClientsConnected(object sender, EventArgs e)
        {
            if (this.InvokeRequired) {
                this.Invoke(new EventHandler(server_ClientsConnected));
                return;
            }

            server.StartRunning();
            SetStatusText("Local player's turn.");

            foreach (Player p in game.Players)
            {
                if (p.NetPlayer)
                {
                    foreach (Player op in game.Players)
                        server.SendMessage(p.Index, MessageType.Player, op.Index, op.PlayerName, op.AvatarIndex);
                }
            }

            Utility.PlaySound("entry");

            roll.Enabled = true;
            AddGameControls();
        }

        /// <summary>
        /// Clears the per-game controls and network state so CreateNewGame can build the next game
        /// in the same window.
        /// </summary>
        private void CleanBoard()
        {
            roll.Enabled = true;

            exchangeForm.Dispose();
            playersPanel.Controls.Clear();
            playersControl.Dispose();
            split.Panel1.Controls.Clear();
            board.Dispose();

            CleanRemoting();
            isRemoted = isClient = false;
            addPlayer = 0;
        }

        #endregion

        #region *** various members ***

        private void LogEvent(string message)
        {
            // The log box only grows; each entry is prefixed and ends with a line break.
            logBox.AppendText(">> " + message + "\r\n");
        }

        /// <summary>
        /// Rebuilds the info panel for a square and resets the Buy and Mortgage buttons. Both stay
        /// off while inTurn is true; otherwise the game decides whether they are available. The
        /// title takes the city colour for city lots and light grey otherwise.
        /// </summary>
        private void ShowInfo(Square s)
        {
            infoTitleLabel.BackColor = Color.LightGray;
            infoTitleLabel.Text = s.Name;

            StringBuilder builder = new StringBuilder();

            if (s is RailroadSquare)
            {
                RailroadSquare rs = s as RailroadSquare;
                builder.Append("Cost: $" + rs.Price + "\r\n");
                builder.Append("Mortgage: $" + rs.MortgagePrice + "\r\n");
                builder.Append("Usage:\r\n");
                builder.Append("1 Railroad:  $" + rs.Fees[0] + "\r\n");
                builder.Append("2 Railroads: $" + rs.Fees[1] + "\r\n");
                builder.Append("3 Railroads: $" + rs.Fees[2] + "\r\n");
                builder.Append("4 Railroads: $" + rs.Fees[3] + "\r\n");
            } else
            if (s is UtilitySquare)
            {
                UtilitySquare us = s as UtilitySquare;
                builder.Append("Cost: $" + us.Price + "\r\n");
                builder.Append("Mortgage: $" + us.MortgagePrice + "\r\n");
                builder.Append("Usage:\r\n");
                builder.Append("1 Utility:   4 times the dices' value\r\n");
               	builder.Append("2 Utilities: 10 times the dices' value\r\n");
            } else
            if (s is CitySquare)
            {
                CitySquare cs = s as CitySquare;
                infoTitleLabel.BackColor = cs.Color;
                builder.Append("Cost: $" + cs.Price + "\r\n");
                builder.Append("Mortgage: $" + cs.MortgagePrice + "\r\n");
                builder.Append("House: $" + cs.HousePrice + "\r\n");
                // RentRates[0] is the bare lot and RentRates[5] the hotel, so a city needs at
                // least six rates.
                builder.Append("Rent (No Houses): $" + cs.RentRates[0] + "\r\n");
                builder.Append("With 1 House:  $" + cs.RentRates[1] + "\r\n");
                builder.Append("With 2 Houses: $" + cs.RentRates[2] + "\r\n");
                builder.Append("With 3 Houses: $" + cs.RentRates[3] + "\r\n");
                builder.Append("With 4 Houses: $" + cs.RentRates[4] + "\r\n");
                builder.Append("With a Hotel:  $" + cs.RentRates[5] + "\r\n");
            }

            buy.Enabled = !this.inTurn && this.game.IsBuyEnabled(s);
            mortgage.Enabled = !this.inTurn && this.game.IsMortgageEnabled(s);

            // Buy is reset to "Buy" first, and SetMortgageText may turn it into "Buy House" for an
            // owned city. Unowned squares keep whatever mortgage label an earlier call set.
            if (s is EstateSquare)
            {
                EstateSquare es = s as EstateSquare;
                buy.Text = "Buy";

                if (es.Owner > -1)
                {
                    SetMortgageText(es);
                    builder.Append("\r\nOwner: " + game.Players[es.Owner].PlayerName);
                    if (es.Mortgaged)
                        builder.Append(" (Mortgaged)");
                    builder.Append("\r\n");
                }
            }

            infoLabel.Text = builder.ToString();
        }

        /// <summary>
        /// A mortgaged square offers only "Unmortgage". For an unmortgaged city, Buy becomes "Buy
        /// House", and Mortgage becomes "Sell House" when the lot has houses. With no houses,
        /// mortgaging is blocked while the current player has houses elsewhere in that city. Buying
        /// is blocked while the city has a mortgaged lot.
        /// </summary>
        private void SetMortgageText(EstateSquare es)
        {
            if (es.Mortgaged)
            {
                mortgage.Text = "Unmortgage";
            }
            else
            {
                mortgage.Text = "Mortgage";

                if (es is CitySquare)
                {
                    CitySquare cs = es as CitySquare;

                    buy.Text = "Buy House";
                    if (cs.BuiltHouses > 0)
                    {
                        mortgage.Text = "Sell House";
                    }
                    else if (game.HasHousesInCity(game.CurrentPlayer, cs))
                    {
                        mortgage.Enabled = false;
                    }

                    // if city contains collateral, not buyable
                    if (game.HasMortgageInCity(game.CurrentPlayer, cs))
                    {
                        buy.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// In PayDebt status the button is enabled only when CanPayDebt allows it. The final &amp;=
        /// turns it off on a network player's turn, so remote turns move only through messages.
        /// </summary>
        private void SetRollText()
        {
            roll.Text = rollButtonText[(int)game.RollStatus];

            if (game.RollStatus == RollStatus.PayDebt)
            {
                roll.Enabled = game.CanPayDebt(game.CurrentPlayer, false);
            }
            else
                roll.Enabled = true;

            roll.Enabled &= !game.Players[game.CurrentPlayer].NetPlayer;
        }

        private void NextTurn()
        {
            game.NextTurn();
        }

        /// <summary>
        /// Both dice always animate. A pending received roll (dice1Value above -1) then overwrites
        /// them, and clearing dice1Value means the next local roll keeps the dice's own values.
        /// </summary>
        private void RollDice()
        {
            Utility.PlaySound("diceroll");

            dice1.Roll();
            dice2.Roll();

            if (dice1Value > -1)
            {
                dice1.Value = dice1Value;
                dice2.Value = dice2Value;
                dice1Value = -1;
            }
        }

        /// <summary>
        /// The XML is read from the Resources.Board string. A null XmlResolver keeps external
        /// entities and DTDs from being fetched. Each item's index attribute places it in an array
        /// of Game.BoardSquares slots, and cityTable groups squares under "Actions", "Railroads",
        /// "Utilities" and each city's colour name. A missing attribute throws
        /// NullReferenceException, and a repeated colour throws from Dictionary.Add.
        /// </summary>
        private static void ParseBoard(out Dictionary<string, List<Square>> cityTable, out Square[] squares, out Card[] chance, out Card[] chest)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(Resources.Board);

            XmlNode root = xmlDoc.DocumentElement;

            XmlNodeList cityNodes = root.SelectNodes("board/cities/city");
            XmlNodeList actionNodes = root.SelectNodes("board/actions/item");
            XmlNodeList railroadNodes = root.SelectNodes("board/railroads/item");
            XmlNodeList utilityNodes = root.SelectNodes("board/utilities/item");
            XmlNodeList chanceNodes = root.SelectNodes("cards/chance/item");
            XmlNodeList chestNodes = root.SelectNodes("cards/chest/item");

            // The extra capacity of three covers the three fixed groups added before the cities.
            cityTable = new Dictionary<string, List<Square>>(cityNodes.Count + 3);
            squares = new Square[Game.BoardSquares];

            // action
            cityTable.Add("Actions", new List<Square>());
            foreach (XmlNode action in actionNodes)
            {
                int index = int.Parse(action.Attributes["index"].Value);
                ActionSquare acs = new ActionSquare(index,
                                    action.Attributes["name"].Value,
                                    action.Attributes["type"].Value);
                acs.HasLogo = action.Attributes["logo"] != null;

                cityTable["Actions"].Add(acs);
                squares[index] = acs;
            }

            // railroads
            cityTable.Add("Railroads", new List<Square>());
            foreach (XmlNode railroad in railroadNodes)
            {
                int index = int.Parse(railroad.Attributes["index"].Value);
                RailroadSquare rrs = new RailroadSquare(index,
                                    railroad.Attributes["name"].Value,
                                    railroad.Attributes["data"].Value);
                rrs.HasLogo = railroad.Attributes["logo"] != null;

                cityTable["Railroads"].Add(rrs);
                squares[index] = rrs;
            }

            // utilities
            cityTable.Add("Utilities", new List<Square>());
            foreach (XmlNode utility in utilityNodes)
            {
                int index = int.Parse(utility.Attributes["index"].Value);
                UtilitySquare us = new UtilitySquare(index,
                                    utility.Attributes["name"].Value,
                                    utility.Attributes["data"].Value);
                us.HasLogo = utility.Attributes["logo"] != null;

                cityTable["Utilities"].Add(us);
                squares[index] = us;
            }

            // cities
            foreach (XmlNode city in cityNodes)
            {
                // The colour's name is the table key, so a city with colour "Red" is stored under
                // "Red".
                Color c = Color.FromName(city.Attributes["color"].Value);
                XmlNodeList squareNodes = city.ChildNodes;

                List<Square> citySquares = new List<Square>();
                cityTable.Add(c.Name, citySquares);

                foreach (XmlNode square in squareNodes)
                {
                    int index = int.Parse(square.Attributes["index"].Value);
                    // Each lot receives the city's shared list while that list is still being
                    // filled, so the list ends up holding all lots of the city.
                    CitySquare cs = new CitySquare(index,
                                        square.Attributes["name"].Value,
                                        square.Attributes["data"].Value,
                                        c,
                                        ref citySquares);
                    cs.HasLogo = square.Attributes["logo"] != null;
                    citySquares.Add(cs);
                    squares[index] = cs;
                }
            }

            // cards
            chance = new Card[chanceNodes.Count];
            // The loop runs from the last index down, but slot i still receives node i, so each
            // deck keeps document order.
            for (int i = chanceNodes.Count - 1; i >= 0; i--)
                chance[i] = new Card(chanceNodes[i].Attributes["text"].Value,
                                     chanceNodes[i].Attributes["type"].Value,
                                     chanceNodes[i].Attributes["params"].Value);

            chest = new Card[chestNodes.Count];
            for (int i = chestNodes.Count - 1; i >= 0; i--)
                chest[i] = new Card(chestNodes[i].Attributes["text"].Value,
                                    chestNodes[i].Attributes["type"].Value,
                                    chestNodes[i].Attributes["params"].Value);
        }

        #endregion

        #region *** board events ***

        private void board_SquareClick(object sender, SquareEventArgs e)
        {
            this.ShowInfo(e.Square);
        }

        /// <summary>
        /// Any RollStatus change re-evaluates which buttons the current player may use.
        /// </summary>
        private void game_RollStatusChanged(object sender, EventArgs e)
        {
            this.SetButtons();
        }

        /// <summary>
        /// The &amp;= can only turn Roll off, never on; SetRollText is what enables it. Forfeit and
        /// Exchange simply follow whether the current seat is local.
        /// </summary>
        private void SetButtons()
        {
            bool enabled = !game.Players[game.CurrentPlayer].NetPlayer;
            this.SetStatusText((enabled ? "Local" : "Remote") + " player's turn.");

            roll.Enabled &= enabled;
            forfeit.Enabled = exchange.Enabled = enabled;
        }

        private void game_GotoJail(object sender, EventArgs e)
        {
            Utility.PlaySound("bad");

            board.Refresh();
            playersControl.Refresh();
        }

        /// <summary>
        /// Shows, selects and redraws the square the current player stands on, then waits with
        /// Utility.Delay(150) so consecutive moves can be seen.
        /// </summary>
        private void game_PlayerMoved(object sender, EventArgs e)
        {
            Square s = game.Squares[game.CurrentSquare];
            ShowInfo(s);

            board.SelectedSquare = s;
            board.Refresh();
            
            Utility.PlaySound("move");
            Utility.Delay(150);
        }

        private void game_Log(object sender, LogEventArgs e)
        {
            LogEvent(e.Message);
        }

        private void game_GameEnded(object sender, PlayerEventArgs e)
        {
            // The game is over, so a network player leaving now is no forfeit.
            CleanRemoting();
            Utility.PlaySound("good");
            if (MessageBox.Show(e.Player.PlayerName + " has won!\nStart a new game?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                == DialogResult.Yes)
            {
                // CreateNewGame replaces game, which is why ForfeitPlayer compares its saved
                // reference after a forfeit.
                CleanBoard();
                CreateNewGame();
            }
            else
                Application.Exit();
        }

        #endregion

        #region *** accessible events ***

        /// <summary>
        /// True when this table must send the current action: on a client when the current seat is
        /// its own, and on the host when the current player is a local seat. HandleRoll evaluates
        /// it before HandleTurn, which can change the current player.
        /// </summary>
        private bool ActionShouldBeRemoted()
        {
            return (isClient && myPlayerIndex == game.CurrentPlayer) ||
                   (isRemoted && !game.Players[game.CurrentPlayer].NetPlayer);
        }

        /// <summary>
        /// Uses the same two tests as ActionShouldBeRemoted. Replayed actions belong to another
        /// table's seat, so both tests fail and nothing is echoed back; in a purely local game both
        /// flags are false and nothing is sent.
        /// </summary>
        private void HandleNetworkAction(MessageType type, params object[] param)
        {
            string message = Message.Create(type, param);

            if (isClient && myPlayerIndex == game.CurrentPlayer)
                client.SendMessage(message);
            else
                if (isRemoted && !game.Players[game.CurrentPlayer].NetPlayer)
                    server.SendToAll(message);
        }

        #region *** roll ***

        private void roll_Click(object sender, EventArgs e)
        {
            HandleRoll();
        }

        /// <summary>
        /// Shared by the Roll button and by received Roll, FinishTurn and PayDebt messages.
        /// Example: on the host, a local player in Roll status sees 4 and 2, cards are drawn, and a
        /// Roll message carries 4, 2 and both card values. The message is sent before HandleTurn,
        /// so it reflects the status at the moment of the click.
        /// </summary>
        private void HandleRoll()
        {
            inTurn = true;
            buy.Enabled = false;
            roll.Enabled = false;

            // Zero when no cards were drawn; only Roll messages carry them.
            int cchest = 0, cchance = 0;
            bool remote = ActionShouldBeRemoted();
            // A roll applied from a network message keeps the cards that the message set.
            bool fromMessage = dice1Value > -1;

            // Cards are drawn only for a local roll; a replayed roll uses those already set from
            // the message.
            if (game.CanRollDice())
            {
                RollDice();
                if (!fromMessage)
                    game.GetNextCards(out cchest, out cchance);
            }

            if (remote)
            {
                switch (game.RollStatus)
                {
                    case RollStatus.Roll:
                        HandleNetworkAction(MessageType.Roll, dice1.Value, dice2.Value, cchest, cchance);
                        break;
                    case RollStatus.PayDebt:
                        HandleNetworkAction(MessageType.PayDebt);
                        break;
                    case RollStatus.FinishMove:
                        HandleNetworkAction(MessageType.FinishTurn);
                        break;
                }
            }

            // Also runs when no dice were rolled, as for FinishMove or PayDebt, and then uses the
            // values still showing on the dice.
            game.HandleTurn(dice1.Value, dice2.Value);
            SetRollText();
            inTurn = false;

            playersPanel.Refresh();
            // With inTurn now false, ShowInfo re-enables Buy and Mortgage as far as the game
            // allows.
            ShowInfo(board.SelectedSquare);
        }

        #endregion

        #region *** buy ***

        private void buy_Click(object sender, EventArgs e)
        {
            HandleBuy();
        }

        /// <summary>
        /// The Buy message carries the selected index and is sent before the purchase, so the
        /// receiving table selects the same square before applying it.
        /// </summary>
        private void HandleBuy()
        {
            buy.Enabled = false;

            HandleNetworkAction(MessageType.Buy, board.SelectedSquare.Index);
            game.HandleBuy(board.SelectedSquare);
            
            ShowInfo(board.SelectedSquare);
            SetRollText();
            buy.Enabled = game.IsBuyEnabled(board.SelectedSquare);
            playersPanel.Refresh();
            board.Refresh();
        }

        #endregion

        #region *** mortgage ***

        private void mortgage_Click(object sender, EventArgs e)
        {
            HandleSell();
        }

        /// <summary>
        /// One handler serves Mortgage, Unmortgage and Sell House; the game call receives only the
        /// square, and the label set by SetMortgageText just describes it.
        /// </summary>
        private void HandleSell()
        {
            HandleNetworkAction(MessageType.Sell, board.SelectedSquare.Index);
            game.HandleMortgageAndSell(board.SelectedSquare);

            this.ShowInfo(board.SelectedSquare);
            SetRollText();
            playersPanel.Refresh();
            board.Refresh();
        }

        #endregion

        #region *** exchange ***

        /// <summary>
        /// Opens the trade dialog for the current player. With a network partner, the offer is sent
        /// and Exchange and Roll stay off until OfferAccept or OfferDecline returns. With a local
        /// partner, the trade is applied at once.
        /// </summary>
        private void exchange_Click(object sender, EventArgs e)
        {
            exchangeForm.StartWithPlayer(game.CurrentPlayer);
            exchangeForm.ShowDialog(this);

            if (game.Players[exchangeForm.Player2].NetPlayer)
            {
                if (exchangeForm.DialogResult == DialogResult.OK)
                {
                    exchange.Enabled = false;
                    roll.Enabled = false;

                    currentOffer = new Offer();
                    currentOffer.Player1 = game.CurrentPlayer;
                    currentOffer.Player2 = exchangeForm.Player2;
                    currentOffer.Funds1 = exchangeForm.Funds1;
                    currentOffer.Funds2 = exchangeForm.Funds2;
                    currentOffer.Jail1 = exchangeForm.Jail1;
                    currentOffer.Jail2 = exchangeForm.Jail2;
                    currentOffer.Squares1 = exchangeForm.Squares1;
                    currentOffer.Squares2 = exchangeForm.Squares2;

                    SendOffer();
                }
            } else
                if (exchangeForm.DialogResult == DialogResult.OK)
                {
                    // The other tables apply a trade between this table's players as an accepted offer.
                    SendOffer();
                    HandleNetworkAction(MessageType.OfferAccept);
                    MakeExchange(exchangeForm);
                }
        }

        /// <summary>
        /// OfferStart must come first because it creates currentOffer on the receivers, and
        /// OfferEnd last because it opens the dialog there. Giving two lots and receiving one sends
        /// seven messages: start, funds, jail cards, two GiveLot, one ReceiveLot, end.
        /// </summary>
        private void SendOffer()
        {
            HandleNetworkAction(MessageType.OfferStart, exchangeForm.Player2);
            HandleNetworkAction(MessageType.TransferFunds, exchangeForm.Funds1, exchangeForm.Funds2);
            HandleNetworkAction(MessageType.TransferJailCard, exchangeForm.Jail1, exchangeForm.Jail2);
            foreach (int s in exchangeForm.Squares1)
                HandleNetworkAction(MessageType.GiveLot, s);
            foreach (int s in exchangeForm.Squares2)
                HandleNetworkAction(MessageType.ReceiveLot, s);
            HandleNetworkAction(MessageType.OfferEnd);
        }

        /// <summary>
        /// Accepts either an Offer or the dialog through IOffer. Items marked 1 move from Player1
        /// to Player2 and items marked 2 move back. With Funds1 = 100 and Funds2 = 30, Player1 ends
        /// 70 lower and Player2 70 higher. Balances and card counts are not checked here.
        /// </summary>
        private void MakeExchange(IOffer offer)
        {
            Player p1 = game.Players[offer.Player1];
            Player p2 = game.Players[offer.Player2];

            p1.Total -= offer.Funds1;
            p2.Total += offer.Funds1;
            p1.Total += offer.Funds2;
            p2.Total -= offer.Funds2;

            p1.JailFreeCards -= offer.Jail1;
            p2.JailFreeCards += offer.Jail1;
            p1.JailFreeCards += offer.Jail2;
            p2.JailFreeCards -= offer.Jail2;

            foreach (int i in offer.Squares1)
                (game.Squares[i] as EstateSquare).Owner = offer.Player2;

            foreach (int i in offer.Squares2)
                (game.Squares[i] as EstateSquare).Owner = offer.Player1;

            SetRollText();
            ShowInfo(board.SelectedSquare);
            board.Refresh();
            playersControl.Refresh();
        }

        #endregion

        #region *** forfeit ***

        private void forfeit_Click(object sender, EventArgs e)
        {
            HandleForfeit();
        }

        /// <summary>
        /// ForfeitSelf is sent first, because after PlayerForfeit the current player may change and
        /// HandleNetworkAction tests the current seat.
        /// </summary>
        private void HandleForfeit()
        {
            HandleNetworkAction(MessageType.ForfeitSelf);

            ForfeitPlayer(game.CurrentPlayer);
        }

        private void ForfeitPlayer(int player)
        {
            Game forfeited = game;
            forfeited.PlayerForfeit(player);
            // A forfeit that ended the game may have started a new one.
            if (game != forfeited)
                return;

            // The selection moves to the square of whoever is current after the forfeit.
            board.SelectedSquare = game.GetPlayerSquare(game.CurrentPlayer);
            ShowInfo(board.SelectedSquare);
            SetRollText();

            playersControl.Refresh();
            board.Refresh();
        }

        #endregion

        #region *** other events *** 

        private void about_Click(object sender, EventArgs e)
        {
            AboutForm about = new AboutForm();
            about.ShowDialog(this);
        }

        #endregion

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The form's components container is disposed only when this is a disposing call and
            // the container exists.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region *** init ***

        /// <summary>
        /// Builds the layout: a split container whose left panel later receives the board and whose
        /// right panel holds the dice, Roll, players, info, trade buttons, log, Forfeit and About.
        /// Buy and Mortgage start disabled. Layout is suspended while the controls are added and
        /// resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.split = new System.Windows.Forms.SplitContainer();
            this.forfeit = new System.Windows.Forms.Button();
            this.playersPanel = new System.Windows.Forms.Panel();
            this.gradLabel2 = new GradLabel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.exchange = new System.Windows.Forms.Button();
            this.buy = new System.Windows.Forms.Button();
            this.mortgage = new System.Windows.Forms.Button();
            this.infoLabel = new GradLabel();
            this.logBox = new System.Windows.Forms.TextBox();
            this.gradLabel3 = new GradLabel();
            this.infoTitleLabel = new GradLabel();
            this.roll = new System.Windows.Forms.Button();
            this.gradLabel1 = new GradLabel();
            this.dice2 = new Dice();
            this.dice1 = new Dice();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.about = new System.Windows.Forms.Button();
            this.split.Panel2.SuspendLayout();
            this.split.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // split
            // 
            this.split.Dock = System.Windows.Forms.DockStyle.Fill;
            this.split.Location = new System.Drawing.Point(0, 0);
            this.split.Name = "split";
            // 
            // split.Panel2
            // 
            this.split.Panel2.Controls.Add(this.about);
            this.split.Panel2.Controls.Add(this.forfeit);
            this.split.Panel2.Controls.Add(this.playersPanel);
            this.split.Panel2.Controls.Add(this.gradLabel2);
            this.split.Panel2.Controls.Add(this.tableLayoutPanel1);
            this.split.Panel2.Controls.Add(this.infoLabel);
            this.split.Panel2.Controls.Add(this.logBox);
            this.split.Panel2.Controls.Add(this.gradLabel3);
            this.split.Panel2.Controls.Add(this.infoTitleLabel);
            this.split.Panel2.Controls.Add(this.roll);
            this.split.Panel2.Controls.Add(this.gradLabel1);
            this.split.Panel2.Controls.Add(this.dice2);
            this.split.Panel2.Controls.Add(this.dice1);
            this.split.Panel2.Padding = new System.Windows.Forms.Padding(5);
            this.split.Size = new System.Drawing.Size(646, 501);
            this.split.SplitterDistance = 441;
            this.split.TabIndex = 1;
            this.split.Text = "splitContainer1";
            // 
            // forfeit
            // 
            this.forfeit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.forfeit.Location = new System.Drawing.Point(8, 478);
            this.forfeit.Name = "forfeit";
            this.forfeit.Size = new System.Drawing.Size(75, 23);
            this.forfeit.TabIndex = 9;
            this.forfeit.Text = "Forfeit";
            this.forfeit.Click += new System.EventHandler(this.forfeit_Click);
            // 
            // playersPanel
            // 
            this.playersPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.playersPanel.Location = new System.Drawing.Point(8, 97);
            this.playersPanel.Name = "playersPanel";
            this.playersPanel.Size = new System.Drawing.Size(184, 87);
            this.playersPanel.TabIndex = 8;
            // 
            // gradLabel2
            // 
            this.gradLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gradLabel2.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.gradLabel2.Font = new System.Drawing.Font("Trebuchet MS", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.gradLabel2.ForeColor = System.Drawing.Color.White;
            this.gradLabel2.GradientColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.gradLabel2.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.gradLabel2.Location = new System.Drawing.Point(8, 70);
            this.gradLabel2.Name = "gradLabel2";
            this.gradLabel2.Size = new System.Drawing.Size(185, 20);
            this.gradLabel2.TabIndex = 7;
            this.gradLabel2.Text = "Players";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this.exchange, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.buy, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.mortgage, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 378);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(201, 31);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // exchange
            // 
            this.exchange.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.exchange.Location = new System.Drawing.Point(137, 4);
            this.exchange.Name = "exchange";
            this.exchange.Size = new System.Drawing.Size(61, 23);
            this.exchange.TabIndex = 9;
            this.exchange.Text = "Exchange";
            this.exchange.Click += new System.EventHandler(this.exchange_Click);
            // 
            // buy
            // 
            this.buy.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buy.Enabled = false;
            this.buy.Location = new System.Drawing.Point(3, 4);
            this.buy.Name = "buy";
            this.buy.Size = new System.Drawing.Size(61, 23);
            this.buy.TabIndex = 7;
            this.buy.Text = "Buy";
            this.buy.Click += new System.EventHandler(this.buy_Click);
            // 
            // mortgage
            // 
            this.mortgage.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.mortgage.Enabled = false;
            this.mortgage.Location = new System.Drawing.Point(70, 4);
            this.mortgage.Name = "mortgage";
            this.mortgage.Size = new System.Drawing.Size(61, 23);
            this.mortgage.TabIndex = 8;
            this.mortgage.Text = "Mortgage";
            this.mortgage.Click += new System.EventHandler(this.mortgage_Click);
            // 
            // infoLabel
            // 
            this.infoLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.infoLabel.GradientColor = System.Drawing.Color.White;
            this.infoLabel.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.infoLabel.Location = new System.Drawing.Point(7, 221);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new System.Drawing.Size(185, 149);
            this.infoLabel.TabIndex = 2;
            this.infoLabel.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // logBox
            // 
            this.logBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logBox.BackColor = System.Drawing.SystemColors.Window;
            this.logBox.Location = new System.Drawing.Point(8, 442);
            this.logBox.Multiline = true;
            this.logBox.Name = "logBox";
            this.logBox.ReadOnly = true;
            this.logBox.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.logBox.Size = new System.Drawing.Size(185, 30);
            this.logBox.TabIndex = 6;
            // 
            // gradLabel3
            // 
            this.gradLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gradLabel3.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.gradLabel3.Font = new System.Drawing.Font("Trebuchet MS", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.gradLabel3.ForeColor = System.Drawing.Color.White;
            this.gradLabel3.GradientColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.gradLabel3.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.gradLabel3.Location = new System.Drawing.Point(8, 416);
            this.gradLabel3.Name = "gradLabel3";
            this.gradLabel3.Size = new System.Drawing.Size(184, 20);
            this.gradLabel3.TabIndex = 5;
            this.gradLabel3.Text = "Log";
            // 
            // infoTitleLabel
            // 
            this.infoTitleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.infoTitleLabel.BackColor = System.Drawing.Color.Silver;
            this.infoTitleLabel.Font = new System.Drawing.Font("Trebuchet MS", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.infoTitleLabel.ForeColor = System.Drawing.Color.White;
            this.infoTitleLabel.GradientColor = System.Drawing.Color.Black;
            this.infoTitleLabel.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.infoTitleLabel.Location = new System.Drawing.Point(7, 190);
            this.infoTitleLabel.Name = "infoTitleLabel";
            this.infoTitleLabel.Size = new System.Drawing.Size(185, 20);
            this.infoTitleLabel.TabIndex = 4;
            this.infoTitleLabel.Text = "Information";
            // 
            // roll
            // 
            this.roll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.roll.Location = new System.Drawing.Point(115, 36);
            this.roll.Name = "roll";
            this.roll.Size = new System.Drawing.Size(75, 25);
            this.roll.TabIndex = 3;
            this.roll.Text = "Roll";
            this.roll.Click += new System.EventHandler(this.roll_Click);
            // 
            // gradLabel1
            // 
            this.gradLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gradLabel1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.gradLabel1.Font = new System.Drawing.Font("Trebuchet MS", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.gradLabel1.ForeColor = System.Drawing.Color.White;
            this.gradLabel1.GradientColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.gradLabel1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.gradLabel1.Location = new System.Drawing.Point(8, 7);
            this.gradLabel1.Name = "gradLabel1";
            this.gradLabel1.Size = new System.Drawing.Size(185, 20);
            this.gradLabel1.TabIndex = 2;
            this.gradLabel1.Text = "Play";
            // 
            // dice2
            // 
            this.dice2.BackColor = System.Drawing.Color.OrangeRed;
            this.dice2.Location = new System.Drawing.Point(53, 33);
            this.dice2.Name = "dice2";
            this.dice2.Size = new System.Drawing.Size(32, 32);
            this.dice2.TabIndex = 1;
            this.dice2.Text = "dice2";
            this.dice2.Value = 0;
            // 
            // dice1
            // 
            this.dice1.BackColor = System.Drawing.Color.OrangeRed;
            this.dice1.Location = new System.Drawing.Point(13, 33);
            this.dice1.Name = "dice1";
            this.dice1.Size = new System.Drawing.Size(32, 32);
            this.dice1.TabIndex = 0;
            this.dice1.Text = "dice1";
            this.dice1.Value = 0;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
            this.statusStrip1.Location = new System.Drawing.Point(0, 501);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(646, 23);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            // 
            // about
            // 
            this.about.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.about.Location = new System.Drawing.Point(118, 478);
            this.about.Name = "about";
            this.about.Size = new System.Drawing.Size(75, 23);
            this.about.TabIndex = 10;
            this.about.Text = "About...";
            this.about.Click += new System.EventHandler(this.about_Click);
            // 
            // GameForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(646, 524);
            this.Controls.Add(this.split);
            this.Controls.Add(this.statusStrip1);
            this.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.Name = "GameForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Text = "Monopolij: PDC\'05 Edition";
            this.split.Panel2.ResumeLayout(false);
            this.split.Panel2.PerformLayout();
            this.split.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
    }
}
