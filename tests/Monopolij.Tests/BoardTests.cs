/*
 * Checks Monopolij's Board against a two-player game from GameTests.NewGame: where a left click
 * lands, and how a 600 by 480 board lays the squares around its edge. The board writes its layout
 * into the Bounds of the game's own squares, so the tests read the geometry from game.Squares
 * after CreateBoard has set the size.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Monopolij.Tests
{
	public class BoardTests
	{
		/// <summary>
		/// Subclass that makes the protected OnMouseClick reachable, so a click can be raised
		/// without a shown window or real mouse input.
		/// </summary>
		private class ClickBoard : Board
		{
			public ClickBoard(Game game) : base(game) { }

			public void ClickAt(PointF p)
			{
				// One left click with no wheel delta; the coordinates are truncated to whole
				// pixels, which is enough because the points aimed at are a square's centre or the
				// board's centre.
				OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, (int)p.X, (int)p.Y, 0));
			}
		}

		/// <summary>
		/// Both tests use a 600 by 480 board, the size from which the expected rectangles in
		/// SquaresTileTheEdge are worked out.
		/// </summary>
		private static ClickBoard CreateBoard(out Game game)
		{
			game = GameTests.NewGame(2);
			ClickBoard board = new ClickBoard(game);
			board.Size = new Size(600, 480);
			return board;
		}

		[Fact]
		public void ClickOnSquareSelectsAndRaisesIt_ClickInMiddleDoesNothing()
		{
			Game game;
			ClickBoard board = CreateBoard(out game);
			List<Square> clicked = new List<Square>();
			board.SquareClick += (s, e) => clicked.Add(e.Square);
			// Read before any click, so the last assert can check that selecting the target
			// cleared the earlier selection.
			Square square = board.SelectedSquare;
			Square target = game.Squares[23];
			RectangleF r = target.Bounds;

			board.ClickAt(new PointF(r.X + r.Width / 2, r.Y + r.Height / 2));
			// The client centre lies in the uncovered middle, x 75 to 525 and y 60 to 420, so this
			// click must neither select anything nor raise SquareClick.
			board.ClickAt(new PointF(300, 240));

			Assert.Equal(new[] { target }, clicked);
			Assert.Same(target, board.SelectedSquare);
			Assert.True(target.Selected);
			Assert.False(square.Selected);
		}

		[Fact]
		public void SquaresTileTheEdge_GoAtBottomRight()
		{
			Game game;
			CreateBoard(out game);
			Square[] squares = game.Squares;
			RectangleF client = new RectangleF(0, 0, 600, 480);
			// Summed below to 600 × 480 − 450 × 360 = 288000 − 162000 = 126000, the area of the
			// ring of squares.
			float area = 0;
			for (int i = 0; i < squares.Length; i++)
			{
				RectangleF r = squares[i].Bounds;
				// Each square must fit inside the client area and must not overlap any earlier
				// square. RectangleF.IntersectsWith does not count shared edges, so neighbouring
				// squares that only touch pass.
				Assert.True(client.Contains(r));
				area += r.Width * r.Height;
				for (int j = 0; j < i; j++)
					Assert.False(r.IntersectsWith(squares[j].Bounds), i + " overlaps " + j);
			}
			// The squares are 1.5/12 of each side deep, and they leave only the middle uncovered.
			Assert.Equal(600 * 480 - 450 * 360, area, 1);
			// Clockwise from GO at the bottom right: the corners, then the first square after GO.
			Assert.Equal(new RectangleF(525, 420, 75, 60), squares[0].Bounds);
			// A depth of 1.5/12 gives 75 on the 600 side and 60 on the 480 side, so each corner is
			// 75 by 60. The nine squares between two corners on the 600 side share the remaining
			// 450, so each is 50 wide.
			Assert.Equal(new RectangleF(0, 420, 75, 60), squares[10].Bounds);
			Assert.Equal(new RectangleF(0, 0, 75, 60), squares[20].Bounds);
			Assert.Equal(new RectangleF(525, 0, 75, 60), squares[30].Bounds);
			// Square 1 sits just left of GO: x = 525 − 50 = 475.
			Assert.Equal(new RectangleF(475, 420, 50, 60), squares[1].Bounds);
		}
	}
}
