using System;
using System.Collections.Generic;
using System.Linq;

namespace Monopolij
{
	/// <summary>
	/// Rules engine for one game. The player at currentPlayer moves, pays and buys here, and the UI
	/// follows through the events. RollStatus drives each turn: Roll, then FinishMove, or PayDebt
	/// when a charge could not be met.
	/// </summary>
	public class Game
	{
		#region Constants
		public const int MaxHouses = 5;
		public const int BoardSquares = 40;
		public const int StartMoney = 1500;
		#endregion

		#region Private Events
		/// <summary>
		/// Occurs when a log message is sent.
		/// </summary>
		private event EventHandler<LogEventArgs> log;
		/// <summary>
		/// Occurs when the roll status is changed.
		/// </summary>
		private event EventHandler rollStatusChanged;
		/// <summary>
		/// Occurs when a player has moved.
		/// </summary>
		private event EventHandler playerMoved;
		/// <summary>
		/// Occurs when the current player gets jailed.
		/// </summary>
		private event EventHandler gotoJail;
		/// <summary>
		/// Occurs when the game is over.
		/// </summary>
		private event EventHandler<PlayerEventArgs> gameEnded;
		#endregion

		#region Private Fields
		/// <summary>
		/// The counters for the cards. Will point at an item in the respective cards array.
		/// </summary>
		private int nextChest, nextChance;
		/// <summary>
		/// The numberof times the player has rolled a double.
		/// </summary>
		private byte rolledDouble;
		/// <summary>
		/// The RollStatus of the current game.
		/// </summary>
		private RollStatus rollStatus;
		/// <summary>
		/// The index of the current player.
		/// </summary>
		private int currentPlayer;
		/// <summary>
		/// Indicates whether the salary will be doubled if you land on GO.
		/// </summary>
		private bool doubleSalary;
		/// <summary>
		/// The array of Chance Cards.
		/// </summary>
		private readonly Card[] chance;
		/// <summary>
		/// The array of Community Chest Cards.
		/// </summary>
		private readonly Card[] chest;
		/// <summary>
		/// The array of squares on the Monopoly board.
		/// </summary>
		private readonly Square[] squares;
		/// <summary>
		/// The array of players contained in the current game.
		/// </summary>
		private Player[] players;
		/// <summary>
		/// The array of cities where the array index is the key.
		/// </summary>
		private readonly Dictionary<string, List<Square>> cityTable;
		#endregion

		#region Public Members
		public int CurrentSquare
		{
			get { return this.players[currentPlayer].SquareIndex; }
		}
		public byte RolledDouble
		{
			get { return this.rolledDouble; }
			set { this.rolledDouble = value; }
		}
		public RollStatus RollStatus
		{
			get { return rollStatus; }
			set
			{
				rollStatus = value;
				// Raised on every set, even when the value does not change.
				OnRollStatusChanged();
			}
		}
		public int CurrentPlayer
		{
			get { return currentPlayer; }
			set { currentPlayer = value; }
		}
		public bool DoubleSalary
		{
			get { return doubleSalary; }
			set { doubleSalary = value; }
		}
		public Card[] Chance { get { return chance; } }
		public Card[] Chest { get { return chest; } }
		public Square[] Squares { get { return squares; } }
		public Player[] Players
		{
			get { return players; }
			set { players = value; }
		}
		public Dictionary<string, List<Square>> Cities { get { return cityTable; } }
		#endregion

		/// <summary>
		/// Constructs a new instance of <see cref="Game"/>.
		/// </summary>
		public Game(Square[] squares, Dictionary<string, List<Square>> cityTable, Player[] players, Card[] chance, Card[] chest, bool doubleSalary)
		{
			this.squares = squares;
			this.cityTable = cityTable;
			this.players = players;
			this.chance = chance;
			this.chest = chest;
			this.doubleSalary = doubleSalary;
		}

		/// <summary>
		/// Retrieves a list of squares in the same city.
		/// </summary>
		public List<Square> GetCity(string name)
		{
			// An unknown city name throws KeyNotFoundException.
			return cityTable[name];
		}

		/// <summary>
		/// Retrieves the number of squares in a given city.
		/// </summary>
		public int GetCitySquareCount(string name)
		{
			return cityTable[name].Count;
		}

		/// <summary>
		/// Retrieves a certain square from the city.
		/// </summary>
		/// <param name="cityName">The name of the city to retrieve the square from.</param>
		/// <param name="index">The index in the square.</param>
		/// <returns>Returns the square if it exists.</returns>
		/// <exception cref="KeyNotFoundException">Occurrs when the city name does not exist.</exception>
		public Square GetSquare(string cityName, int index)
		{
			return cityTable[cityName][index];
		}

		/// <summary>
		/// Retrieves the square at the given board index.
		/// </summary>
		public Square GetSquare(int index)
		{
			return squares[index];
		}

		public void GetNextCards(out int chestIndex, out int chanceIndex)
		{
			Random r = new Random();
			chestIndex = nextChest = r.Next(chest.Length);
			chanceIndex = nextChance = r.Next(chance.Length);
		}

		public void SetNextCard(int chestIndex, int chanceIndex)
		{
			// Each index must be below its array length, or ArgumentOutOfRangeException is thrown
			// and neither counter changes.
			if (chestIndex >= chest.Length || chanceIndex >= chance.Length)
				throw new ArgumentOutOfRangeException();
			nextChest = chestIndex;
			nextChance = chanceIndex;
		}

		/// <summary>
		/// Applies the card that nextChest or nextChance points to. The counters are not advanced
		/// here, so they change only through GetNextCards or SetNextCard.
		/// </summary>
		public void HandleCards(CardType type)
		{
			Card c;
			int steps;
			int index;
			int total;
			Player cp = players[currentPlayer];
			if (type == CardType.Chest)
				c = chest[nextChest];
			else
				c = chance[nextChance];
			switch (c.Action)
			{
				#region Implements Advance
				case CardActions.Advance:
					// This is computed only for the log, e.g. from 35, 35 + 7 = 42 wraps to 2.
					// MovePlayer does the real move and pays salary if GO is passed.
					steps = cp.SquareIndex + 7;
					if (steps >= BoardSquares)
						steps -= BoardSquares;
					MovePlayer(currentPlayer, 7);
					// The card text is the format string, so a {0} in it receives the destination
					// name.
					OnLog(cp.PlayerName + ": " + type + ": " + c.Text, squares[steps].Name);
					break;
				#endregion
				#region Implements AdvanceToRailroad
				case CardActions.AdvanceToRailroad:
					GetCitySquareCount("Railroads");
					index = 0;
					// The scan starts at the player's own square and index ends as the distance.
					// It is 0 when the player already stands on a railroad; the player then stays
					// and rent is handled for that square.
					steps = cp.SquareIndex;
					while (index < squares.Length)
					{
						if (steps == squares.Length)
							steps = 0;
						if (squares[steps] is RailroadSquare)
							break;
						++index;
						++steps;
					}
					MovePlayer(currentPlayer, index);
					OnLog(cp.PlayerName + ": " + type + ": " + c.Text);
					break;
				#endregion
				#region Implements AdvanceToUtility
				case CardActions.AdvanceToUtility:
					GetCitySquareCount("Utilities");
					index = 0;
					steps = cp.SquareIndex;
					while (index < squares.Length)
					{
						if (steps == squares.Length)
							steps = 0;
						if (squares[steps] is UtilitySquare)
							break;
						++index;
						++steps;
					}
					MovePlayer(currentPlayer, index);
					OnLog(cp.PlayerName + ": " + type + ": " + c.Text);
					break;
				#endregion
				#region Implements Collect
				case CardActions.Collect:
					// Card arguments are nullable, so a card without this value throws
					// InvalidOperationException on the cast.
					ChangeTotal(currentPlayer, (int)c[0]);
					OnLog(cp.PlayerName + ": " + type + ": " + c.Text);
					break;
				#endregion
				#region Implements CollectEachPlayer
				case CardActions.CollectEachPlayer:
					// Only active players with the cash pay; a charge they can't meet is not taken,
					// and the current player collects what was taken. With 3 payers and 10 each, 30.
					total = 0;
					for (index = 0; index < players.Length; index++)
						if (index != currentPlayer && players[index].Active && players[index].Total >= (int)c[0])
						{
							ChangeTotal(index, -(int)c[0]);
							total += (int)c[0];
						}
					ChangeTotal(currentPlayer, total);
					OnLog(cp.PlayerName + ": " + type + ": " + c.Text + " ($" + total + ")");
					break;
				#endregion
				#region Implements GoBack
				case CardActions.GoBack:
					// Negative steps walk backward; see MovePlayer.
					MovePlayer(currentPlayer, -3);
					OnLog(cp.PlayerName + ": " + type + ": " + c.Text);
					break;
				#endregion
				#region Implements GoToJail
				case CardActions.GoToJail:
					GoToJail(currentPlayer);
					// Jail ends the player's own turn, even after a double, as the square does.
					RollStatus = RollStatus.FinishMove;
					OnLog(cp.PlayerName + ": " + type + ": " + c.Text);
					break;
				#endregion
				#region Implements JailFreeCard
				case CardActions.JailFreeCard:
					cp.AddJailFreeCard();
					OnLog(cp.PlayerName + ": " + type + ": " + c.Text);
					break;
				#endregion
				#region Implements Pay
				case CardActions.Pay:
					ChangeTotal(currentPlayer, -(int)c[0]);
					OnLog(cp.PlayerName + ": " + type + ": " + c.Text);
					break;
				#endregion
				#region Implements PayEachPlayer
				case CardActions.PayEachPlayer:
					// Only active players are paid and counted.
					total = (-(int)c[0] * (CountActivePlayers() - 1));
					ChangeTotal(currentPlayer, total);
					for (index = 0; index < players.Length; index++)
						if (index != currentPlayer && players[index].Active)
							ChangeTotal(index, (int)c[0]);
					OnLog(cp.PlayerName + ": " + type + ": " + c.Text + " ($" + total + ")");
					break;
				#endregion
				#region Implements PayPerRealEstate
				case CardActions.PayPerRealEstate:
					int hotels;
					int houses;
					CountBuildings(currentPlayer, out hotels, out houses);
					// Argument 0 is charged per house and argument 1 per hotel. 3 houses and 1
					// hotel at 40 and 115 give -(120 + 115) = -235.
					total = (-(int)c[0] * houses) + (-(int)c[1] * hotels);
					ChangeTotal(currentPlayer, total);
					OnLog(cp.PlayerName + ": " + type + ": " + c.Text + " ($" + total + ")");
					break;
				#endregion
			}
		}

		public void CountBuildings(int player, out int hotels, out int houses)
		{
			hotels = 0;
			houses = 0;
			CitySquare cs;
			// Determine paydues.
			foreach (Square s in squares)
			{
				if (s is CitySquare)
				{
					cs = s as CitySquare;
					if (cs.Owner == player)
					{
						// Five built houses count as one hotel and add nothing to houses.
						if (cs.BuiltHouses == MaxHouses)
							++hotels;
						else
							houses += cs.BuiltHouses;
					}
				}
			}
		}

		/// <summary>
		/// Executes the next turn.
		/// </summary>
		public void NextTurn()
		{
			// The doubles count starts again for the new player.
			rolledDouble = 0;
			// Go to next player.
			do
			{
				// Wraps round and skips inactive players. At least one player must be Active, or
				// this loop never ends.
				if (++currentPlayer >= players.Length)
					currentPlayer = 0;
			}
			// Skip inactive players.
			while (!players[currentPlayer].Active);
			this.RollStatus = RollStatus.Roll;
		}

		/// <summary>
		/// Pays salary to a player.
		/// </summary>
		/// <param name="player">The player index to pay salary to.</param>
		/// <param name="payDouble">Indicates whether doubling salary is possible.</param>
		private void PaySalary(int player, bool payDouble)
		{
			// 400 is paid only when landing exactly on GO with doubleSalary on; passing GO pays
			// 200.
			int salary = (doubleSalary && payDouble) ? 400 : 200;
			ChangeTotal(player, salary);
			OnLog("{0} received salary (${1})", players[player].PlayerName, salary);
		}

		/// <summary>
		/// Changes the total of a player.
		/// </summary>
		/// <param name="player">The index of the player.</param>
		/// <param name="amount">The amount to add or subtract.</param>
		private void ChangeTotal(int player, int amount)
		{
			Player p = players[player];
			// A charge larger than the player's cash is not taken. It is stored as Debt, replacing
			// any earlier value, and the status switches to PayDebt.
			if (amount < 0 && p.Total < -amount)
			{
				p.Debt = -amount;
				OnLog("{0} is in debt", p.PlayerName);
				Utility.PlaySound("bad");
				RollStatus = RollStatus.PayDebt;
			}
			else
			{
				p.Total += amount;
				Utility.PlaySound("register");
                Utility.Delay(200);
			}
		}

		/// <summary>
		/// Sends a player to jail. The current player stays; the caller ends the turn.
		/// </summary>
		/// <param name="player">The index of the player</param>
		private void GoToJail(int player)
		{
			OnLog("{0} goes to Jail", players[player].PlayerName);
			int index = players[player].SquareIndex;
			squares[index][player] = false;
			// Square 10 is the jail. The marker jumps straight there, so no salary is paid.
			players[player].SquareIndex = 10;
			squares[10][player] = true;
			players[player].GoToJail();
			OnGotoJail();
		}

		/// <summary>
		/// Determines whether a player owns all squares in a square city.
		/// </summary>
		/// <param name="player">The player index whose ownership should be verified.</param>
		/// <param name="cs">The Monopoly square that checks against other squares</param>
		/// <returns>Returns true if a player owns all squares in a square city, otherwise returns false.</returns>
		private bool OwnsCity(int player, CitySquare cs)
		{
			// Every entry of SquareCity is cast to CitySquare.
			foreach (CitySquare csc in cs.SquareCity)
				if (csc.Owner != player)
					return false;
			return true;
		}

		public bool HasHousesInCity(int player, CitySquare citySquare)
		{
			// Looks at every square in the city, whoever owns it.
			foreach (CitySquare csc in citySquare.SquareCity)
				if (csc.BuiltHouses > 0)
					return true;
			return false;
		}

		public bool HasMortgageInCity(int player, CitySquare citySquare)
		{
			foreach (CitySquare csc in citySquare.SquareCity)
				if (csc.Mortgaged)
					return true;
			return false;
		}

		/// <summary>
		/// Retrieves the number of squares in a city owned by a player.
		/// </summary>
		/// <param name="cityId">The name of the city to count in.</param>
		/// <param name="player">The player index to verify against.</param>
		/// <returns>Returns the number of squares in the city owned by a player.</returns>
		private int CountOwner(string cityId, int player)
		{
			int owned = 0;
			for (int i = GetCitySquareCount(cityId) - 1; i >= 0; --i)
				if ((GetSquare(cityId, i) as EstateSquare).Owner == player)
					++owned;
			return owned;
		}

		public bool CanRollDice()
		{
			return RollStatus == RollStatus.Roll;
		}

		public void HandleTurn(int dice1, int dice2)
		{
			#region Finish Move

			// The same call ends a finished move, pays a pending debt, or plays a roll. The dice
			// are ignored in the first two cases.
			if (RollStatus == RollStatus.FinishMove)
				this.NextTurn();
			else
			#endregion
			#region Paying Debt

			if (RollStatus == RollStatus.PayDebt)
			{
				// The debt is charged again through ChangeTotal, then Debt is cleared and the move
				// finished.
				this.ChangeTotal(currentPlayer, -(players[currentPlayer].Debt));
				players[currentPlayer].Debt = 0;
				RollStatus = RollStatus.FinishMove;
			}
			else
			#endregion
			#region Jail Time

			if (players[currentPlayer].InJail)
			{
				// Doubles release the player, but there is no move on this roll and RollStatus
				// stays as it was.
				if (dice1 == dice2)
				{
					players[currentPlayer].DoJailTime(true);
					OnLog("{0} got out of jail by rolling doubles", players[currentPlayer].PlayerName);
				}
				else
				{
					players[currentPlayer].DoJailTime(false);
					OnLog("{0} stays in jail for {1} turns", players[currentPlayer].PlayerName, players[currentPlayer].JailTime);
					RollStatus = RollStatus.FinishMove;
				}
				return;
			}
			#endregion
			#region Handle doubles
			else
			{
				if (dice1 == dice2)
				{
					// Post-increment: when the count is already 2, this third double in a row
					// sends the player to jail instead of moving.
					if (RolledDouble++ == 2)
					{
						OnLog("{0} rolled too many doubles; go to jail", players[currentPlayer].PlayerName);
						GoToJail(currentPlayer);
						NextTurn();
						return;
					}
					else
					{
						// RollStatus is not set to FinishMove after a double, so the same player
						// rolls again.
						MovePlayer(currentPlayer, dice1 + dice2);
					}
				}
				else
				{
					MovePlayer(currentPlayer, dice1 + dice2);

					// Keeps PayDebt when landing caused a debt, so the debt is settled before the
					// turn can end.
					if (RollStatus != RollStatus.PayDebt)
						RollStatus = RollStatus.FinishMove;
				}
			}
			#endregion

		}

		/// <summary>
		/// Moves a player the sum of his two dice.
		/// </summary>
		/// <param name="steps">The sum of the dice.</param>
		private void MovePlayer(int player, int steps)
		{
			// Move the player.
			int abs = Math.Abs(steps);
			// steps may be negative for card moves. Each step updates the board flags and raises
			// PlayerMoved, so the UI can follow square by square. With 0 steps nothing moves, but
			// the current square is handled again.
			int square = players[player].SquareIndex;
			for (int i = 1; i <= abs; i++)
			{
				squares[square][player] = false;
				if (steps < 0)
				{
					--square;
					if (square == -1)
						square = BoardSquares - 1;
				}
				else
				{
					++square;
					if (square == BoardSquares)
						square = 0;
				}
				squares[square][player] = true;
				players[player].SquareIndex = square;
				// Salary is paid every time square 0 is entered, including when moving backward
				// onto it. payDouble is true only on the last step, i.e. when landing on GO.
				if (square == 0)
					PaySalary(player, i == abs);
				OnPlayerMoved();
			}

			// Determine the square to handle.
			EstateSquare es = squares[square] as EstateSquare;
			// Handle the rent.
			if (es != null)
				HandleRent(player, steps, es);
			else
				HandleAction(player, square);
		}

		/// <summary>
		/// Determines whether the current player can mortgage or sell, and executes.
		/// </summary>
		/// <param name="square">The player square selected.</param>
		public void HandleMortgageAndSell(Square square)
		{
			// Verify that the player can still mortgage.            
			EstateSquare es = (EstateSquare)square;
			// A mortgaged estate is always unmortgaged first, at the plain MortgagePrice.
			if (es.Mortgaged)
			{
				es.Mortgaged = false;
				// Unmortgage was selected. Pay the bank the mortgage price.
				ChangeTotal(currentPlayer, -es.MortgagePrice);
				OnLog("{0} unmortgaged {1} (${2})", players[currentPlayer].PlayerName, es.Name, es.MortgagePrice);

			}
			else
			{
				bool sold = false;
				#region Sell house

				if (square is CitySquare)
				{
					// Sell next house in sequence.
					CitySquare cs = square as CitySquare;
					// Houses are sold one per call, each refunding the full HousePrice. The estate
					// is mortgaged only once no houses are left.
					if (cs.BuiltHouses > 0)
					{
						cs.BuiltHouses--;
						ChangeTotal(currentPlayer, cs.HousePrice);
						OnLog("{0} sold house at {1} (${2})", players[currentPlayer].PlayerName, square.Name, cs.HousePrice);
						sold = true;
					}
				}
				#endregion
				if (!sold)
				{
					// Mortgage was selected. Pay a bank the total amount.                                                                        
					es.Mortgaged = true;
					ChangeTotal(currentPlayer, es.MortgagePrice);
					OnLog("{0} mortgaged {1} (${2})", players[currentPlayer].PlayerName, es.Name, es.MortgagePrice);
				}
			}
		}

		/// <summary>
		/// Determines whether the current player can buy, the counter and executes.
		/// </summary>
		/// <param name="square">The player square selected.</param>
		public void HandleBuy(Square square)
		{
			EstateSquare es = square as EstateSquare;
			// Building a house relies on the estate being a CitySquare, as IsBuyEnabled ensures;
			// any other owned estate makes the cast throw.
			if (es.Owner == currentPlayer)
			{
				CitySquare cs = (CitySquare)es;
				++cs.BuiltHouses;
				ChangeTotal(currentPlayer, -cs.HousePrice);
				OnLog("{0} bought a house at {1} (${2})", players[currentPlayer].PlayerName, square.Name, cs.HousePrice);
			}
			// Verify whether the player is on the square.                                                                
			else if (players[currentPlayer].SquareIndex == square.Index)
			{
				// Buying from the bank is only possible while standing on the square.
				ChangeTotal(currentPlayer, -(es.Price));
				OnLog("{0} bought {1} (${2})", players[currentPlayer].PlayerName, es.Name, es.Price);
				es.Owner = currentPlayer;
			}
		}

		/// <summary>
		/// Counts the number of active players.
		/// </summary>
		private int CountActivePlayers()
		{
			int count = 0;
			foreach (Player p in this.players)
				if (p.Active)
					++count;
			return count;
		}

		/// <summary>
		/// Forfeits the game for a specific player.
		/// </summary>
		public void PlayerForfeit(int playerIndex)
		{
			Player p = players[playerIndex];
			foreach (Square s in squares)
			{
				// Clears the player's marker everywhere and gives owned estates back to the bank,
				// with no houses and unmortgaged.
				s[playerIndex] = false;
				if (s is EstateSquare)
				{
					EstateSquare es = s as EstateSquare;
					if (es.Owner == playerIndex)
					{
						// Unown all owned estates.
						es.Owner = -1;
						es.Mortgaged = false;
						if (es is CitySquare)
							(es as CitySquare).BuiltHouses = 0;
					}
				}
			}
			p.Active = false;
			OnLog("{0} has forfeited the game", p.PlayerName);
			// The turn advances only when the forfeiting player was the current one.
			if (CountActivePlayers() == 1)
				EndGame();
			else if (playerIndex == currentPlayer)
				NextTurn();
		}

		/// <summary>
		/// Retrieves the square a player is currently on.
		/// </summary>
		public Square GetPlayerSquare(int player)
		{
			return squares[players[player].SquareIndex];
		}

		/// <summary>
		/// With allFunds, the mortgage value of every unmortgaged owned estate is added, but houses
		/// are not counted. E.g. cash 100 plus mortgages of 60 and 75 gives 235 to compare with
		/// Debt.
		/// </summary>
		public bool CanPayDebt(int playerIndex, bool allFunds)
		{
			Player p = players[playerIndex];
			int total = p.Total;
			if (allFunds)
			{
				foreach (Square s in squares)
				{
					if (s is EstateSquare)
					{
						EstateSquare es = s as EstateSquare;
						if (es.Owner == playerIndex && !es.Mortgaged)
							total += es.MortgagePrice;
					}
				}
			}
			return total >= p.Debt;
		}

		private Player GetActivePlayer()
		{
			foreach (Player p in players)
				if (p.Active)
					return p;
			return null;
		}

		private void EndGame()
		{
			// Called only when exactly one player is active, so this is the winner.
			Player p = GetActivePlayer();
			OnLog("{0} has won!", p.PlayerName);
			OnGameEnded(p);
		}
		#region Action Squares

		private void HandleAction(int player, int index)
		{
			// Every non-estate square must be an ActionSquare, or this cast throws.
			ActionSquare s = (ActionSquare)squares[index];
			switch (s.SquareAction)
			{
				#region Chance
				case ActionTypes.Chance:
					HandleCards(CardType.Chance);
					break;
				#endregion
				#region Chest
				case ActionTypes.Chest:
					HandleCards(CardType.Chest);
					break;
				#endregion
				#region GoToJail
				case ActionTypes.GoToJail:
					GoToJail(player);
					// Jail ends the player's own turn, even after a double.
					RollStatus = RollStatus.FinishMove;
					break;
				#endregion
				#region IncomeTax
				case ActionTypes.IncomeTax:
					OnLog("{0} pays Income Tax (${1})", players[player].PlayerName, 200);
					ChangeTotal(player, -200);
					break;
				#endregion
				#region LuxaryTax
				case ActionTypes.LuxaryTax:
					OnLog("{0} pays Luxary Tax (${1})", players[player].PlayerName, 75);
					ChangeTotal(player, -75);
					break;
				#endregion
				#region Parking
				case ActionTypes.Parking:
					break;
				#endregion
			}
		}
		#endregion

		private void HandleRent(int player, int steps, EstateSquare s)
		{
			#region Squares not bought

			if (s.Owner == -1)
			{
				// Landing on an unowned square never costs anything; buying is a separate
				// HandleBuy call.
				if (s.Price > players[player].Total)
					return;
			}
			#endregion
			#region Squares are already bought
			// Current player does not own the square.
			else if (s.Owner != player)
			{
				int rent = 0;
				int owner = 0;
				// Retrieve information about a railroad.
				if (s is RailroadSquare)
				{
					RailroadSquare rs = (RailroadSquare)s;
					// Railroad rent depends on how many railroads the owner holds.
					rent = rs.GetRent(CountOwner("Railroads", rs.Owner));
					owner = rs.Owner;
				}
				// Retrieve information about a utility.
				else if (s is UtilitySquare)
				{
					UtilitySquare us = (UtilitySquare)s;
					// The owner has both utilities when the count is above 1. Rent uses the signed
					// length of this move.
					rent = us.GetRent(steps, (CountOwner("Utilities", us.Owner) > 1));
					owner = us.Owner;
				}
				// Retrieve information about a city square.
				else if (s is CitySquare)
				{
					CitySquare cs = (CitySquare)s;
					rent = cs.GetRent();
					owner = cs.Owner;
				}
				// A zero rent, e.g. from a mortgaged utility, is neither logged nor charged.
				if (rent > 0)
				{
					OnLog("{0} pays rent to {1} (${2})", players[player].PlayerName, players[owner].PlayerName, rent);
					ChangeTotal(player, -rent);
					ChangeTotal(owner, rent);
				}
			}
			#endregion


		}

		#region Methods for Button's enabling/disabling

		public bool IsBuyEnabled(Square s)
		{
			// Buy and mortgage stay disabled during a network player's turn.
			if (players[currentPlayer].NetPlayer)
				return false;
			if (s is EstateSquare)
			{
				EstateSquare es = s as EstateSquare;
				if (es.Owner == -1)
				{
					// Check if the user can buy the square and if he has enough money.    
					return players[currentPlayer].SquareIndex == s.Index &&
						!(players[currentPlayer].Total < es.Price);
				}
				else if (s is CitySquare)
				{
					CitySquare cs = s as CitySquare;
					// A house needs the whole city owned, this square unmortgaged, fewer than 5
					// houses, and cash for HousePrice.
					if (!cs.Mortgaged)
					{
						// Ensure the square can buy the house. Check if he owns the city squares in that city, if he has hotels 
						// build already and if he has enough money to buy a house first.
						return es.Owner == currentPlayer && OwnsCity(currentPlayer, cs) && cs.BuiltHouses < MaxHouses &&
							!(players[currentPlayer].Total < cs.HousePrice);
					}
				}
			}
			return false;
		}


		public bool IsMortgageEnabled(Square s)
		{
			if (players[currentPlayer].NetPlayer)
				return false;
			if (s is EstateSquare)
			{
				// Enabled for any owned estate that is unmortgaged, or mortgaged with cash
				// covering MortgagePrice.
				EstateSquare es = s as EstateSquare;

				// Check if estate square is owned by the player.
				return es.Owner == currentPlayer &&
						(!es.Mortgaged || !(es.MortgagePrice > players[currentPlayer].Total));
			}
			return false;
		}
		#endregion
		#region Event Invokers
		/// <summary>
		/// Occurs when a log message is sent.
		/// </summary>
		public event EventHandler<LogEventArgs> Log
		{
			add { log += value; }
			remove { log -= value; }
		}

		private void OnLog(string message, params object[] data)
		{
			// message is a string.Format pattern, so braces in it, including in names concatenated
			// into it, are read as placeholders.
			if (log != null)
				log(this, new LogEventArgs(string.Format(message, data)));
		}

		/// <summary>
		/// Occurs when the current roll status changes.
		/// </summary>
		public event EventHandler RollStatusChanged
		{
			add { rollStatusChanged += value; }
			remove { rollStatusChanged -= value; }
		}

		private void OnRollStatusChanged()
		{
			if (rollStatusChanged != null)
				rollStatusChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when a player moves one square.
		/// </summary>
		public event EventHandler PlayerMoved
		{
			add { playerMoved += value; }
			remove { playerMoved -= value; }
		}

		private void OnPlayerMoved()
		{
			if (playerMoved != null)
				playerMoved(this, EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when a player gets sent to jail.
		/// </summary>
		public event EventHandler GotoJail
		{
			add { gotoJail += value; }
			remove { gotoJail -= value; }
		}

		private void OnGotoJail()
		{
			if (gotoJail != null)
				gotoJail(this, EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when the current game is over.
		/// </summary>
		public event EventHandler<PlayerEventArgs> GameEnded
		{
			add { gameEnded += value; }
			remove { gameEnded -= value; }
		}

		private void OnGameEnded(Player player)
		{
			if (gameEnded != null)
				gameEnded(this, new PlayerEventArgs(player));
		}
		#endregion
	}
}
