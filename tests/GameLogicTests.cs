/*
 * Checks GameLogic on its own, with no view: line finding in four directions and at a crossing,
 * path finding that crosses queued balls but not placed ones, and how undo and redo carry the
 * score.
 */
using Line.Game;
using Xunit;

namespace Line.Tests
{
    public class GameLogicTests
    {
        [Fact]
        public void CheckLineTakesFiveInEachDirectionButNotFour()
        {
            GameLogic logic = new GameLogic(null);
            // The directions are along a row, down a column and the two diagonals.
            int[] di = { 0, 1, 1, 1 };
            int[] dj = { 1, 0, -1, 1 };
            for (int s = 0; s < 4; s++)
            {
                int[,] board = new int[9, 9];
                for (int k = 0; k < 5; k++)
                {
                    board[2 + k * di[s], 4 + k * dj[s]] = 3;
                }
                // Checking from the middle ball, (2 + 2di, 4 + 2dj), must find all five.
                PointList line = logic.CheckLine(board, 2 + 2 * di[s], 4 + 2 * dj[s]);
                Assert.Equal(5, line.Lenght);
                for (int k = 0; k < line.Lenght; k++)
                {
                    Assert.Equal(3, board[line.List[k].I, line.List[k].J]);
                }
                // Clearing the far end leaves four, which is too few, so CheckLine from (2, 4)
                // then returns no cells.
                board[2 + 4 * di[s], 4 + 4 * dj[s]] = 0;
                Assert.Equal(0, logic.CheckLine(board, 2, 4).Lenght);
            }

            int[,] cross = new int[9, 9];
            for (int k = 0; k < 5; k++)
            {
                cross[k, 2] = 6;
                cross[2, k] = 6;
            }
            // A vertical five and a horizontal five share (2, 2), so 5 + 5 - 1 = 9 cells.
            Assert.Equal(9, logic.CheckLine(cross, 2, 2).Lenght);
        }

        [Fact]
        public void FindPathGoesThroughQueuedBallsAndAroundPlacedOnes()
        {
            GameLogic logic = new GameLogic(null);
            int[,] board = new int[9, 9];
            for (int j = 0; j < 8; j++)
            {
                board[1, j] = 2;
            }
            board[1, 8] = -2;
            // Row 1 is walled by placed balls except for the queued one at (1, 8), so the path
            // runs along row 0, down through (1, 8) and back along row 2. That gives 9 + 1 + 9 =
            // 19 cells, both ends included.
            PointList path = logic.FindPath(board, 0, 0, 2, 0);
            Assert.Equal(19, path.Lenght);
            Assert.Equal(new[] { 0, 0, 2, 0 }, new[] { path.List[0].I, path.List[0].J, path.List[18].I, path.List[18].J });
            for (int k = 1; k < path.Lenght; k++)
            {
                Assert.Equal(1, System.Math.Abs(path.List[k].I - path.List[k - 1].I) + System.Math.Abs(path.List[k].J - path.List[k - 1].J));
            }
            board[1, 8] = 2;
            // With (1, 8) placed, the wall is whole and no path exists.
            Assert.Equal(0, logic.FindPath(board, 0, 0, 2, 0).Lenght);
        }

        [Fact]
        public void UndoAndRedoTakeTheLastScoreWithTheLastBoard()
        {
            GameLogic logic = new GameLogic(null);
            foreach (int score in new[] { 0, 5, 0 })
            {
                logic.score = score;
                logic.SaveUndo();
                logic.SaveRedo();
            }
            logic.LoadUndo();
            logic.LoadUndo();
            Assert.Equal(5, logic.score);
            logic.LoadRedo();
            logic.LoadRedo();
            Assert.Equal(5, logic.score);
        }
    }
}
