/*
 * Plays the real GameView on the stub engine. Taps are OnMouseDown messages to cells, buttons are
 * the view's public methods, and the board is read back from the ball objects under each cell.
 * Boards are set up by reaching into the controller's GameLogic by reflection. Results are checked
 * on the shown balls, on their scale for the choice, on the score and on GameConstant.Control's
 * flags.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Line.Game;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Line.Tests
{
    public class GameViewTests
    {
        static GameView StartGame()
        {
            // The stub's AddComponent runs Awake and Start at once, so the view returned already
            // has its cells and a started controller.
            return new GameObject("GameView").AddComponent<GameView>();
        }

        static void Tap(GameView view, int i, int j)
        {
            view.CellAt(new Point(i, j)).gameObject.SendMessage("OnMouseDown");
        }

        static Ball BallAt(GameView view, int i, int j)
        {
            Transform cell = view.CellAt(new Point(i, j)).transform;
            return cell.childCount == 0 ? null : cell.GetChild(0).GetComponent<Ball>();
        }

        static bool Zoomed(Ball ball)
        {
            return ball.transform.localScale.x > 1;
        }

        /// <summary>
        /// The board as the view shows it: a placed ball's color, or minus a queued ball's.
        /// </summary>
        static int[,] Shown(GameView view)
        {
            int[,] board = new int[9, 9];
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    Ball ball = BallAt(view, i, j);
                    board[i, j] = ball == null ? 0 : ball.Status == (int)GameConstant.BallType.Big ? ball.id : -ball.id;
                }
            }
            return board;
        }

        static int Count(GameView view, bool placed)
        {
            return Shown(view).Cast<int>().Count(value => placed ? value > 0 : value < 0);
        }

        static GameLogic Logic(GameView view)
        {
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            // Private fields are found by name, so renaming controller or gameLogic makes GetField
            // return null here.
            object controller = typeof(GameView).GetField("controller", flags).GetValue(view);
            return (GameLogic)typeof(GameController).GetField("gameLogic", flags).GetValue(controller);
        }

        /// <summary>
        /// Puts the board into the game and shows it by pressing Undo while the undo list is empty.
        /// </summary>
        static void Show(GameView view, int[,] board)
        {
            // The test's own array becomes the logic's matrix, with no copy.
            Logic(view).matrix = board;
            view.Undo();
        }

        /// <summary>
        /// A board from (i, j, value) triples.
        /// </summary>
        static int[,] Board(params int[] cells)
        {
            int[,] board = new int[9, 9];
            // For example, Board(0, 0, 1, 1, 4, -2) puts a placed 1 at (0, 0) and a queued 2 at
            // (1, 4). A length not divisible by three throws.
            for (int k = 0; k < cells.Length; k += 3)
            {
                board[cells[k], cells[k + 1]] = cells[k + 2];
            }
            return board;
        }

        static GameView PlayLineOfFive()
        {
            GameView view = StartGame();
            // Four 1s fill (0, 0) to (0, 3) and a fifth sits at (1, 4), so moving it up to (0, 4)
            // completes the row.
            Show(view, Board(0, 0, 1, 0, 1, 1, 0, 2, 1, 0, 3, 1, 1, 4, 1));
            Tap(view, 1, 4);
            Tap(view, 0, 4);
            return view;
        }

        [Fact]
        public void StartShowsThreePlacedAndThreeQueuedBalls()
        {
            GameView view = StartGame();
            Assert.Equal(3, Count(view, true));
            Assert.Equal(3, Count(view, false));
            Assert.Equal(0, view.score);
        }

        [Fact]
        public void TapChoosesAPlacedBallAndAnotherMovesTheChoice()
        {
            GameView view = StartGame();
            Show(view, Board(0, 0, 1, 0, 1, -2, 5, 5, 3));
            // A tap on an empty cell with nothing chosen, then a tap on a queued ball, both choose
            // nothing.
            Tap(view, 4, 4);
            Tap(view, 0, 1);
            Assert.False(GameConstant.Control.isPress);
            Assert.False(Zoomed(BallAt(view, 0, 1)));

            Tap(view, 0, 0);
            Assert.True(Zoomed(BallAt(view, 0, 0)));
            Tap(view, 5, 5);
            Assert.False(Zoomed(BallAt(view, 0, 0)));
            Assert.True(Zoomed(BallAt(view, 5, 5)));
            Assert.Same(BallAt(view, 5, 5).gameObject, GameView.ballChoosen);
        }

        [Fact]
        public void MoveAlongAFreePathGrowsTheQueueAndQueuesThreeMore()
        {
            GameView view = StartGame();
            Show(view, Board(0, 0, 1, 4, 4, -2, 5, 5, -3, 6, 6, -4));
            Tap(view, 0, 0);
            // The three queued balls grow into placed ones and three new ones are queued, giving 1
            // + 3 placed balls and 3 queued.
            Tap(view, 0, 3);
            // The old cell may now hold one of the new queued balls, hence <= 0.
            Assert.True(Shown(view)[0, 0] <= 0);
            Assert.Equal(1, BallAt(view, 0, 3).id);
            Assert.Equal(3, Shown(view)[5, 5]);
            Assert.False(Zoomed(BallAt(view, 0, 3)));
            Assert.Equal(4, Count(view, true));
            Assert.Equal(3, Count(view, false));
            Assert.Equal(Logic(view).matrix, Shown(view));
        }

        [Fact]
        public void AWalledInTargetIsRefused()
        {
            GameView view = StartGame();
            // (0, 1) and (1, 0) wall in the corner (0, 0), so the move is refused and the choice
            // stays.
            Show(view, Board(0, 1, 2, 1, 0, 3, 5, 5, 1));
            Tap(view, 5, 5);
            Tap(view, 0, 0);
            Assert.Null(BallAt(view, 0, 0));
            Assert.True(Zoomed(BallAt(view, 5, 5)));
            Assert.True(GameConstant.Control.isPress);
        }

        [Fact]
        public void ALineOfFiveClearsAndScores()
        {
            GameView view = PlayLineOfFive();
            // A scoring move leaves nothing behind here: no queued balls existed and none are
            // added.
            Assert.Equal(0, Count(view, true) + Count(view, false));
            Assert.Equal(5, view.score);
        }

        [Fact]
        public void AFullBoardEndsTheGameAndTapsAreIgnored()
        {
            GameView view = StartGame();
            int[,] board = new int[9, 9];
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    // Neighbouring colors differ in every direction, by steps of +1, +2, +3 and -1
                    // mod 7, so no line of five exists. (8, 8) is the one empty cell.
                    board[i, j] = (i + 2 * j) % 7 + 1;
                }
            }
            board[8, 8] = 0;
            Show(view, board);
            Tap(view, 8, 7);
            Tap(view, 8, 8);
            Assert.True(GameConstant.Control.isLose);
            // After the loss a tap chooses nothing, so the ball stays unzoomed.
            Tap(view, 8, 8);
            Assert.False(Zoomed(BallAt(view, 8, 8)));
        }

        [Fact]
        public void UndoAndRedoGiveBoardAndScoreBack()
        {
            GameView view = PlayLineOfFive();
            int[,] cleared = Shown(view);
            view.Undo();
            Assert.Equal(0, view.score);
            Assert.Equal(Board(0, 0, 1, 0, 1, 1, 0, 2, 1, 0, 3, 1, 1, 4, 1), Shown(view));
            view.Redo();
            Assert.Equal(5, view.score);
            Assert.Equal(cleared, Shown(view));

            view.Undo();
            // After an undo, a new move from (1, 4) to (2, 4) replaces the step Redo would have
            // restored, so Redo leaves this board and score 0.
            Tap(view, 1, 4);
            Tap(view, 2, 4);
            int[,] moved = Shown(view);
            view.Redo();
            Assert.Equal(0, view.score);
            Assert.Equal(moved, Shown(view));
        }

        [Fact]
        public void NewGameStartsAFreshBoardAtScoreZero()
        {
            GameView view = PlayLineOfFive();
            view.NewGame();
            Assert.Equal(3, Count(view, true));
            Assert.Equal(3, Count(view, false));
            view.Undo();
            Assert.Equal(0, view.score);
        }

        [Fact]
        public void ABallThatGrowsIntoALineScores()
        {
            GameView view = StartGame();
            // Row 0 holds four placed 1s and a queued 1 at (0, 4). Moving (8, 8) to (8, 7) grows
            // that ball, completing a line of five that clears.
            Show(view, Board(0, 0, 1, 0, 1, 1, 0, 2, 1, 0, 3, 1, 0, 4, -1, 8, 8, 2));
            Tap(view, 8, 8);
            Tap(view, 8, 7);
            Assert.Null(BallAt(view, 0, 4));
            view.Undo();
            view.Redo();
            Assert.Equal(5, view.score);
        }

        [Fact]
        public void DestroyingTheViewUnregistersTheHandlers()
        {
            GameView view = StartGame();
            Show(view, Board(0, 0, 1));
            Tap(view, 0, 0);
            Tap(view, 0, 1);
            int[,] moved = Shown(view);
            Object.Destroy(view.gameObject);
            // The destroy event unregisters the handlers, and HandleEvent ignores unknown names,
            // so Undo changes nothing.
            view.Undo();
            Assert.Equal(moved, Shown(view));
        }

        [Fact]
        public void SaveGameThenLoadGameGivesTheBoardBack()
        {
            GameLogic logic = Logic(StartGame());
            // This is a copy, so a reset that rewrites the array in place can't alter the expected
            // board.
            int[,] saved = (int[,])logic.matrix.Clone();
            logic.SaveGame();
            logic.ResetMatrix();
            logic.LoadGame();
            Assert.Equal(saved, logic.matrix);
        }
    }
}
