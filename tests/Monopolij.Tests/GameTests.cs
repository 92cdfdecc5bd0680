/*
 * Tests Monopolij's Game rules, Card and Remoting.Message, using the board that GameForm's private
 * ParseBoard reads. NewGame puts every player on GO with 1500, and Place moves a player by hand.
 * Each test then feeds dice pairs to HandleTurn, which moves the current player; with (0, 0) it
 * instead finishes the pending move, settles a debt or passes the turn. The tests then check cash,
 * positions, owners and RollStatus. Squares met below include 0 GO, 2 Community Chest, 4 Income
 * Tax, 5 a railroad, 7 Chance, 10 jail, 12 a utility and 30 Go To Jail.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Monopolij;
using Monopolij.Remoting;
using Xunit;

namespace Monopolij.Tests
{
    public class GameTests
    {
        /// <summary>
        /// Builds a game the way GameForm.CreateNewGame does, from the board data that GameForm.ParseBoard reads.
        /// </summary>
        internal static Game NewGame(int playerCount)
        {
            // ParseBoard has four out parameters, and Invoke writes them back into this array. In
            // order they hold the city groups, the squares and the two card decks that the Game
            // constructor takes.
            object[] args = new object[4];
            typeof(GameForm).GetMethod("ParseBoard", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
            Square[] squares = (Square[])args[1];
            Player[] players = new Player[playerCount];
            for (int i = 0; i < playerCount; i++)
            {
                players[i] = new Player(i, "P" + i, false, i);
                players[i].Total = 1500;
                // A square's indexer holds one flag per player for who stands on it, so this puts
                // each player on GO.
                squares[0][i] = true;
            }
            return new Game(squares, (Dictionary<string, List<Square>>)args[0], players, (Card[])args[2], (Card[])args[3], false);
        }

        private static void Place(Game game, int player, int square)
        {
            // Clears the flag on the old square before setting the new one, so the per-square
            // flags and SquareIndex keep agreeing.
            game.GetPlayerSquare(player)[player] = false;
            game.Players[player].SquareIndex = square;
            game.Squares[square][player] = true;
        }

        [Fact]
        public void BoardDataGivesFortySquaresThatAGamePlaysOn()
        {
            Game game = NewGame(2);

            Assert.Equal(40, game.Squares.Length);
            Assert.DoesNotContain(null, game.Squares);
            Assert.Equal(11, game.Cities.Count);
            Assert.IsType<RailroadSquare>(game.Squares[5]);
            Assert.IsType<UtilitySquare>(game.Squares[12]);
            Assert.Equal(ActionTypes.GoToJail, ((ActionSquare)game.Squares[30]).SquareAction);
            // Index 5 of RentRates is the rent with a hotel, the same 450 that the buy test
            // reaches after five buildings.
            Assert.Equal(450, ((CitySquare)game.Squares[3]).RentRates[5]);

            // 1 + 2 moves player 0 from GO to square 3. The (0, 0) call then finishes the move and
            // passes the turn.
            game.HandleTurn(1, 2);
            Assert.Equal(3, game.CurrentSquare);
            Assert.True(game.Squares[3][0]);
            Assert.False(game.Squares[0][0]);
            Assert.Equal(RollStatus.FinishMove, game.RollStatus);
            game.HandleTurn(0, 0);
            Assert.Equal(1, game.CurrentPlayer);
        }

        [Fact]
        public void CardFormatsItsParamsIntoTheTextAndKeepsBracesWithoutParams()
        {
            Card repairs = new Card("Pay ${0} a house and ${1} a hotel", "PayPerRealEstate", "40,115");
            Assert.Equal("Pay $40 a house and $115 a hotel", repairs.Text);
            // The comma-separated params fill {0} and {1} in the text and are read back as numbers
            // by position.
            Assert.Equal(115, repairs[1]);

            Card advance = new Card("Advance to {0}", "Advance", "");
            // With empty params the text is not formatted, so the braces remain.
            Assert.Equal("Advance to {0}", advance.Text);
            Assert.Equal(CardActions.Advance, advance.Action);

            // An action name with no matching CardActions value is rejected by the constructor.
            Assert.Throws<ArgumentException>(() => new Card("x", "Fly", ""));
        }

        [Fact]
        public void MessageKeepsQuotedNamesAndMarksParameterCounts()
        {
            string text = Message.Create(MessageType.Player, 2, "Big Al", 4);
            // The quotes keep the space inside Big Al, and Parse gives the name back without them.
            Assert.Equal("PLYR 2 \"Big Al\" 4", text);

            Message message = Message.Parse(text);
            Assert.Equal(MessageType.Player, message.MessageType);
            Assert.Equal(new[] { "2", "Big Al", "4" }, message.Parameters);
            // IsValid is set when the count is off; GameForm processes the messages where it is not.
            Assert.False(message.IsValid);
            Assert.True(Message.Parse("ROLL 1 2").IsValid);
            Assert.True(Message.Parse("IBUY").IsValid);

            // Create refuses a parameter count that does not fit the type. Parse rejects an
            // unknown type code and a line too short to hold one.
            Assert.Throws<ArgumentException>(() => Message.Create(MessageType.Roll, 1, 2));
            Assert.Throws<ArgumentException>(() => Message.Parse("WALK 1"));
            Assert.Throws<ArgumentException>(() => Message.Parse("RO"));
        }

        [Fact]
        public void RollsOntoChanceDrawFromTheWholeDeck()
        {
            HashSet<string> drawn = new HashSet<string>();
            string last = null;
            // Builds fresh games until at least two different cards have been drawn and the last
            // card of the latest game's Chance deck is among them, stopping after 300 games. The
            // asserts below fail if that limit runs out.
            for (int roll = 0; roll < 300 && (drawn.Count < 2 || !drawn.Contains(last)); roll++)
            {
                Game game = NewGame(2);
                last = game.Chance[game.Chance.Length - 1].Text;
                // The log line is P0: Chance: followed by the card text and possibly a bracketed
                // part. The 12-character prefix and everything from ( on are cut off.
                game.Log += (sender, e) => { if (e.Message.StartsWith("P0: Chance: ")) drawn.Add(e.Message.Substring(12).Split('(')[0].Trim()); };

                // As GameForm.HandleRoll does for a roll at this table.
                int chest, chance;
                game.GetNextCards(out chest, out chance);
                // 3 + 4 takes player 0 from GO to square 7, so each game draws one Chance card.
                game.HandleTurn(3, 4);
            }

            Assert.True(drawn.Count > 1);
            Assert.Contains(last, drawn);
        }

        [Fact]
        public void GoToJailEndsOnlyTheJailedPlayersTurn()
        {
            Game game = NewGame(2);
            Place(game, 0, 20);

            // From 20, 4 + 6 lands on 30. The player goes to square 10, but the turn stays with
            // player 0 until (0, 0) finishes the move.
            game.HandleTurn(4, 6);

            Assert.True(game.Players[0].InJail);
            Assert.True(game.Squares[10][0]);
            Assert.Equal(0, game.CurrentPlayer);
            Assert.Equal(RollStatus.FinishMove, game.RollStatus);

            game.HandleTurn(0, 0);
            Assert.Equal(1, game.CurrentPlayer);
            Assert.True(game.CanRollDice());
        }

        [Fact]
        public void JailIsLeftByDoublesOrServedTurnByTurn()
        {
            Game game = NewGame(2);
            Place(game, 0, 20);
            game.HandleTurn(4, 6);
            // Player 1 takes a turn between each of player 0's jail turns, so the (1, 2) rolls
            // alternate between the two players.
            game.HandleTurn(0, 0);
            game.HandleTurn(1, 2);
            game.HandleTurn(0, 0);

            // A non-double from jail leaves player 0 on square 10. JailTime reads 2 after this
            // first failed roll.
            game.HandleTurn(1, 2);
            Assert.Equal(2, game.Players[0].JailTime);
            Assert.Equal(10, game.CurrentSquare);
            game.HandleTurn(0, 0);
            game.HandleTurn(1, 2);
            game.HandleTurn(0, 0);

            // A double frees the player, who is still on square 10 after the call and may roll at
            // once.
            game.HandleTurn(3, 3);
            Assert.False(game.Players[0].InJail);
            Assert.Equal(10, game.CurrentSquare);
            Assert.True(game.CanRollDice());
        }

        [Fact]
        public void ThirdDoubleInARowSendsToJailAndPassesTheTurn()
        {
            Game game = NewGame(2);
            // 1 + 1 reaches square 2 and 2 + 2 reaches square 6; as doubles, both keep the turn
            // with player 0.
            game.HandleTurn(1, 1);
            game.HandleTurn(2, 2);
            Assert.Equal(6, game.CurrentSquare);
            // The third double jails player 0 and hands the turn straight to player 1 without a
            // (0, 0) step, unlike landing on Go To Jail.
            game.HandleTurn(3, 3);

            Assert.True(game.Players[0].InJail);
            Assert.Equal(1, game.CurrentPlayer);
            Assert.True(game.CanRollDice());
        }

        [Fact]
        public void SalaryIsPaidPassingGoAndDoubledLandingOnIt()
        {
            Game game = NewGame(2);
            game.DoubleSalary = true;
            Place(game, 0, 36);
            // From 36, 1 + 3 reaches 40, which wraps to GO. Landing there with DoubleSalary pays 2
            // × 200 = 400.
            game.HandleTurn(1, 3);
            Assert.Equal(1500 + 400, game.Players[0].Total);

            Place(game, 1, 38);
            game.HandleTurn(0, 0);
            // (0, 0) first ends player 0's turn. From 38, 1 + 2 passes GO to square 1 and pays the
            // plain 200.
            game.HandleTurn(1, 2);
            Assert.Equal(1500 + 200, game.Players[1].Total);
        }

        [Fact]
        public void RentFollowsTheKindOfEstateAndItsOwner()
        {
            Game game = NewGame(2);
            ((EstateSquare)game.Squares[5]).Owner = 1;
            ((EstateSquare)game.Squares[15]).Owner = 1;
            ((EstateSquare)game.Squares[12]).Owner = 1;
            ((EstateSquare)game.Squares[28]).Owner = 1;
            CitySquare city = (CitySquare)game.Squares[6];
            city.Owner = 1;
            city.BuiltHouses = 2;

            // 2 + 3 lands player 0 on railroad 5, which player 1 owns together with square 15. The
            // rent is 50, and it moves from one total to the other.
            game.HandleTurn(2, 3);
            Assert.Equal(1500 - 50, game.Players[0].Total);
            Assert.Equal(1500 + 50, game.Players[1].Total);

            game.HandleTurn(0, 0);
            // (0, 0) passes the turn to player 1, and NextTurn passes it back to player 0 in this
            // two-player game.
            game.NextTurn();
            Place(game, 0, 8);
            // From 8, 1 + 3 lands on utility 12: a charge of 40 for a dice sum of 4, with squares
            // 12 and 28 both owned by player 1.
            game.HandleTurn(1, 3);
            Assert.Equal(1500 - 50 - 40, game.Players[0].Total);

            game.HandleTurn(0, 0);
            game.NextTurn();
            Place(game, 0, 3);
            // From 3, 1 + 2 lands on city square 6 with two houses, which charges 90.
            game.HandleTurn(1, 2);
            Assert.Equal(1500 - 50 - 40 - 90, game.Players[0].Total);

            // Once mortgaged, the city charges nothing, so the total stays as it was after the
            // last rent.
            city.Mortgaged = true;
            game.HandleTurn(0, 0);
            game.NextTurn();
            Place(game, 0, 3);
            game.HandleTurn(1, 2);
            Assert.Equal(1500 - 50 - 40 - 90, game.Players[0].Total);
        }

        [Fact]
        public void AChargeAboveTheCashBecomesADebtPaidOnceTheCashCoversIt()
        {
            Game game = NewGame(2);
            game.Players[0].Total = 150;

            // 1 + 3 lands on Income Tax. The 200 charge exceeds the 150 cash, so it becomes Debt
            // and the cash is left as it was.
            game.HandleTurn(1, 3);

            Assert.Equal(RollStatus.PayDebt, game.RollStatus);
            Assert.Equal(200, game.Players[0].Debt);
            Assert.Equal(150, game.Players[0].Total);
            Assert.False(game.CanPayDebt(0, false));

            ((EstateSquare)game.Squares[1]).Owner = 0;
            ((EstateSquare)game.Squares[3]).Owner = 0;
            // With true, the two newly owned estates make the debt payable. With false, cash alone
            // must cover it.
            Assert.True(game.CanPayDebt(0, true));
            game.HandleMortgageAndSell(game.Squares[1]);
            game.HandleMortgageAndSell(game.Squares[3]);
            // Each mortgage raises 30: 150 + 60 = 210, which covers the 200.
            Assert.True(game.CanPayDebt(0, false));

            // In PayDebt status, (0, 0) pays the debt: 210 − 200 = 10. The move then finishes.
            game.HandleTurn(0, 0);
            Assert.Equal(0, game.Players[0].Debt);
            Assert.Equal(10, game.Players[0].Total);
            Assert.Equal(RollStatus.FinishMove, game.RollStatus);
        }

        [Fact]
        public void EstatesAreBoughtWhereStandingAndHousesOnAWholeCityUpToAHotel()
        {
            Game game = NewGame(2);
            CitySquare elm = (CitySquare)game.Squares[1], ash = (CitySquare)game.Squares[3];

            // The estate can be bought only where the player stands: false on GO, true once 1 + 2
            // has reached square 3.
            Assert.False(game.IsBuyEnabled(ash));
            game.HandleTurn(1, 2);
            Assert.True(game.IsBuyEnabled(ash));
            game.HandleBuy(ash);
            Assert.Equal(0, ash.Owner);
            Assert.Equal(1500 - 60, game.Players[0].Total);
            // Now owned, and without square 1 the city is not whole, so nothing more can be bought
            // here.
            Assert.False(game.IsBuyEnabled(ash));

            elm.Owner = 0;
            // Five buys at 50 each bring BuiltHouses to 5, which CountBuildings reports as one
            // hotel and no houses.
            for (int house = 0; house < Game.MaxHouses; house++)
            {
                Assert.True(game.IsBuyEnabled(ash));
                game.HandleBuy(ash);
            }
            Assert.Equal(5, ash.BuiltHouses);
            Assert.False(game.IsBuyEnabled(ash));
            Assert.Equal(450, ash.GetRent());
            Assert.Equal(1500 - 60 - 5 * 50, game.Players[0].Total);

            int hotels, houses;
            game.CountBuildings(0, out hotels, out houses);
            Assert.Equal(1, hotels);
            Assert.Equal(0, houses);
        }

        [Fact]
        public void HousesAreSoldBeforeTheEstateIsMortgagedAndUnmortgaged()
        {
            Game game = NewGame(2);
            CitySquare ash = (CitySquare)game.Squares[3];
            ash.Owner = 0;
            ash.BuiltHouses = 1;

            // With a house built, the first call sells it for 50 and leaves the estate
            // unmortgaged. Only the second call mortgages the estate, for 30.
            game.HandleMortgageAndSell(ash);
            Assert.Equal(0, ash.BuiltHouses);
            Assert.False(ash.Mortgaged);
            Assert.Equal(1500 + 50, game.Players[0].Total);

            game.HandleMortgageAndSell(ash);
            Assert.True(ash.Mortgaged);
            Assert.Equal(1500 + 50 + 30, game.Players[0].Total);
            Assert.Equal(0, ash.GetRent());

            // Unmortgaging takes back the same 30.
            game.HandleMortgageAndSell(ash);
            Assert.False(ash.Mortgaged);
            Assert.Equal(1500 + 50, game.Players[0].Total);
        }

        [Fact]
        public void ForfeitsReturnEstatesToTheBankAndTheLastActivePlayerWins()
        {
            Game game = NewGame(4);
            ((EstateSquare)game.Squares[1]).Owner = 0;
            Player winner = null;
            game.GameEnded += (sender, e) => winner = e.Player;

            // The forfeited player's estate returns to the bank as owner −1, the player leaves GO
            // and the turn passes to player 1.
            game.PlayerForfeit(0);
            Assert.Equal(-1, ((EstateSquare)game.Squares[1]).Owner);
            Assert.False(game.Squares[0][0]);
            Assert.Equal(1, game.CurrentPlayer);
            Assert.Null(winner);

            // Forfeiting a player whose turn it is not leaves the turn where it was.
            game.PlayerForfeit(3);
            Assert.Equal(1, game.CurrentPlayer);

            // With only player 2 still active, GameEnded names that player as the winner.
            game.PlayerForfeit(1);
            Assert.Same(game.Players[2], winner);
        }

        [Fact]
        public void JailCardEndsTheTurnAndEachPlayerCardsSkipForfeitedPlayersAndChargesNotMet()
        {
            Game game = NewGame(3);
            CitySquare elm = (CitySquare)game.Squares[1], ash = (CitySquare)game.Squares[3];
            elm.Owner = ash.Owner = 1;
            elm.Mortgaged = true;
            ash.BuiltHouses = 2;
            // Forfeiting clears the player's estates: the owner becomes −1, the houses are removed
            // and the mortgage is lifted.
            game.PlayerForfeit(1);
            Assert.Equal(new[] { -1, -1, 0 }, new[] { elm.Owner, ash.Owner, ash.BuiltHouses });
            Assert.False(elm.Mortgaged);

            // A double onto Community Chest draws the birthday card, then a double onto Chance the Go to Jail card.
            // Player 2 can't meet the $10, so nobody pays and nobody falls into debt.
            int birthday = Array.FindIndex(game.Chest, c => c.Action == CardActions.CollectEachPlayer);
            // SetNextCard fixes the next Community Chest card and the next Chance card by their
            // index in each deck.
            game.SetNextCard(birthday, Array.FindIndex(game.Chance, c => c.Action == CardActions.GoToJail));
            game.Players[2].Total = 5;
            // 1 + 1 takes player 0 to square 2. As a double it lets the player roll again, so
            // RollStatus returns to Roll.
            game.HandleTurn(1, 1);
            Assert.Equal(new[] { 1500, 1500, 5 }, Array.ConvertAll(game.Players, p => p.Total));
            Assert.Equal(RollStatus.Roll, game.RollStatus);
            // From 5, 1 + 1 reaches Chance at square 7. The Go To Jail card ends the move even
            // after a double.
            Place(game, 0, 5);
            game.HandleTurn(1, 1);
            Assert.True(game.Players[0].InJail);
            Assert.Equal(RollStatus.FinishMove, game.RollStatus);
            game.HandleTurn(0, 0);
            // Player 1 has forfeited, so the turn skips from player 0 to player 2.
            Assert.Equal(2, game.CurrentPlayer);

            // The chairman card pays the one active player only.
            game.Players[2].Total = 100;
            game.SetNextCard(birthday, Array.FindIndex(game.Chance, c => c.Action == CardActions.PayEachPlayer));
            Place(game, 2, 5);
            // The 50 goes to player 0 alone: 1500 + 50 for player 0 and 100 − 50 for player 2,
            // while player 1 stays at 1500.
            game.HandleTurn(1, 1);
            Assert.Equal(new[] { 1550, 1500, 50 }, Array.ConvertAll(game.Players, p => p.Total));
        }
    }
}
