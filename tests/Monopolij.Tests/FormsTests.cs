/*
 * Drives Monopolij's OptionsForm, ExchangeForm and GameForm as a user would, by setting their
 * named child controls. GameForm's private fields and handlers are reached through reflection in
 * place of showing the form and clicking. The GameForm tests put a Game from GameTests.NewGame
 * into the private game field, and two of them then call AddGameControls; the exchange test reads
 * its ExchangeForm from the exchangeForm field. Renaming any of these private members or controls
 * breaks the tests at run time, not at compile time.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Monopolij.Tests {
    /// <summary>
    /// OptionsForm and ExchangeForm, set as a user would through their controls.
    /// </summary>
    public class FormsTests {
        /// <summary>
        /// Static is included so the same flags also find private static members. GetField and
        /// GetMethod return null when nothing matches, and the calls made on that null then throw.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// Searches all nested controls by Name and takes the first match. An unknown name throws
        /// IndexOutOfRangeException on the empty array, and a control of another type throws
        /// InvalidCastException.
        /// </summary>
        private static T Find<T>(Control form, string name) where T : Control {
            return (T) form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void OptionsGiveTheChosenRowsAndNoNetworkPlayerWhenJoining() {
            using (OptionsForm form = new OptionsForm()) {
                Find<NumericUpDown>(form, "playerCount").Value = 3;
                Find<TextBox>(form, "name2").Text = "Carol";
                Find<ComboBox>(form, "avatar2").SelectedIndex = 5;
                // Rows are counted from 0, so name2 and avatar2 belong to the third player and
                // network0 to the first.
                Find<CheckBox>(form, "network0").Checked = true;

                List<Player> players = form.GetPlayers();
                // Rows left untouched keep the default names Player 1 and Player 2 and an avatar
                // index equal to their row. Only the checked row becomes a network player.
                Assert.Equal(new[] { "Player 1", "Player 2", "Carol" }, players.ConvertAll(p => p.PlayerName));
                Assert.Equal(new[] { 0, 1, 5 }, players.ConvertAll(p => p.AvatarIndex));
                Assert.Equal(new[] { true, false, false }, players.ConvertAll(p => p.NetPlayer));
                Assert.Equal(new[] { 0, 1, 2 }, players.ConvertAll(p => p.Index));

                // When joining a game, GetPlayers returns one local player with its network mark
                // cleared. The host was never typed, so RemoteHost reads localhost.
                Find<CheckBox>(form, "remoteGame").Checked = true;
                Player local = Assert.Single(form.GetPlayers());
                Assert.False(local.NetPlayer);
                Assert.Equal("localhost", form.RemoteHost);
            }
        }

        /// <summary>
        /// Calls GameForm's own MakeExchange with its own ExchangeForm, as its Exchange button does
        /// at one table.
        /// </summary>
        [Fact]
        public void ExchangeMovesMoneyJailCardsAndEstatesBothWays() {
            Game game = GameTests.NewGame(2);
            Player[] players = game.Players;
            players[0].JailFreeCards = 1;
            players[1].JailFreeCards = 2;
            // Both players start with 1500 from NewGame. For the asserts to hold, the first item
            // of squares2 must be square 3 rather than square 5, so square 3 is traded and square
            // 5 stays with player 1.
            EstateSquare give = (EstateSquare) game.Squares[1], take = (EstateSquare) game.Squares[3], kept = (EstateSquare) game.Squares[5];
            give.Owner = 0;
            take.Owner = kept.Owner = 1;

            using (GameForm gameForm = new GameForm()) {
                // GameForm is never shown: the game is injected, and AddGameControls is called by
                // hand to build the form's game controls.
                typeof(GameForm).GetField("game", Private).SetValue(gameForm, game);
                typeof(GameForm).GetMethod("AddGameControls", Private).Invoke(gameForm, null);
                ExchangeForm form = (ExchangeForm) typeof(GameForm).GetField("exchangeForm", Private).GetValue(gameForm);

                // Side 1 is player 0, who opens the exchange, and side 2 is player 1. So funds1,
                // jail1 and squares1 are what player 0 hands over.
                form.StartWithPlayer(0);
                Find<NumericUpDown>(form, "funds1").Value = 100;
                Find<NumericUpDown>(form, "funds2").Value = 30;
                Find<NumericUpDown>(form, "jail1").Value = 1;
                Find<NumericUpDown>(form, "jail2").Value = 2;
                Find<CheckedListBox>(form, "squares1").SetItemChecked(0, true);
                Find<CheckedListBox>(form, "squares2").SetItemChecked(0, true);
                typeof(GameForm).GetMethod("MakeExchange", Private).Invoke(gameForm, new object[] { form });
            }

            // Player 0: 1500 − 100 + 30 = 1430; player 1: 1500 + 100 − 30 = 1570. Jail cards: 1 −
            // 1 + 2 = 2 and 2 − 2 + 1 = 1.
            Assert.Equal(new[] { 1430, 1570 }, new[] { players[0].Total, players[1].Total });
            Assert.Equal(new[] { 2, 1 }, new[] { players[0].JailFreeCards, players[1].JailFreeCards });
            Assert.Equal(new[] { 1, 0, 1 }, new[] { give.Owner, take.Owner, kept.Owner });
        }

        /// <summary>
        /// A roll onto Income Tax with no cash, then GameForm's Forfeit, as the buttons do.
        /// </summary>
        [Fact]
        public void AfterAForfeitInDebtTheNextPlayerCanRoll() {
            Game game = GameTests.NewGame(3);
            // With no cash, player 0 cannot meet the tax, so the roll should leave a debt instead
            // of finishing the move.
            game.Players[0].Total = 0;

            using (GameForm gameForm = new GameForm()) {
                typeof(GameForm).GetField("game", Private).SetValue(gameForm, game);
                typeof(GameForm).GetMethod("AddGameControls", Private).Invoke(gameForm, null);
                Button roll = Find<Button>(gameForm, "roll");
                // The dice roll in their windows, as on the shown form.
                foreach (string dice in new[] { "dice1", "dice2" })
                    Assert.NotEqual(System.IntPtr.Zero, Find<Dice>(gameForm, dice).Handle);
                // The dice are set to total 4, which moves player 0 from GO to square 4, the
                // Income Tax square.
                typeof(GameForm).GetField("dice1Value", Private).SetValue(gameForm, 1);
                typeof(GameForm).GetField("dice2Value", Private).SetValue(gameForm, 3);
                typeof(GameForm).GetMethod("roll_Click", Private).Invoke(gameForm, new object[] { roll, null });
                // While the debt is open, the button reads Pay Debt and is disabled.
                Assert.Equal("Pay Debt", roll.Text);
                Assert.False(roll.Enabled);

                // The button as sender and null EventArgs imitate a click. Forfeiting player 0
                // hands the turn to player 1 and turns the button back into an enabled Roll.
                typeof(GameForm).GetMethod("forfeit_Click", Private).Invoke(gameForm, new object[] { roll, null });
                Assert.Equal(1, game.CurrentPlayer);
                Assert.Equal("Roll", roll.Text);
                Assert.True(roll.Enabled);
            }
        }

        /// <summary>
        /// The host's messages to a joined table whose player is in the first row.
        /// </summary>
        [Fact]
        public void AJoinedTableCanRollWhenItsPlayerIsFirst() {
            using (GameForm gameForm = new GameForm()) {
                // A one-player game and no AddGameControls call: the roll button is found on the
                // form as constructed.
                typeof(GameForm).GetField("game", Private).SetValue(gameForm, GameTests.NewGame(1));
                Button roll = Find<Button>(gameForm, "roll");
                // Disabled first, so the final assert shows that the messages enabled it rather
                // than the form's initial state.
                roll.Enabled = false;
                MethodInfo process = typeof(GameForm).GetMethod("ProcessClientMessage", Private);
                // Each host line is parsed into a Message and passed, in this order, to the
                // private handler a joined table uses.
                foreach (string line in new[] { "PLNO 0 2", "PLYR 0 \"Ann\" 0", "PLYR 1 \"Bob\" 1" })
                    process.Invoke(gameForm, new object[] { Remoting.Message.Parse(line) });

                Assert.True(roll.Enabled);
            }
        }
    }
}
