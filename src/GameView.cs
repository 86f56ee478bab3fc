/*
 * Shows the game's board as a grid of cell objects, one child of the view per board position, with
 * ball objects under the cells. Player actions come in through the public methods and go to
 * GameController as named events. The controller answers through OnUpdateUI, whose function name
 * is sent as a message so that the matching Updater method of this class runs. The cells must be
 * the view's only children and must be created in Start's order, since CellAt finds them by index.
 */
using UnityEngine;
using System.Collections.Generic;

using Core;
using Manager;

namespace Line.Game
{
    /// <summary>
    /// Builds the board's cells, shows the balls that GameController reports and sends the
    /// player's taps and buttons to it.
    /// </summary>
    public class GameView : MonoBehaviour, IView
    {
        /// <summary>
        /// Set in Awake, and static, so a later view replaces it.
        /// </summary>
        public static GameView Instance;
        public static bool isBallMove;
        /// <summary>
        /// Cleared here when the board is redrawn for a new game, undo or redo, and when a move
        /// ends. It is static, so every view shares it.
        /// </summary>
        public static GameObject ballChoosen;

        public int score;
        private GameController controller;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            for (int i = 0; i < GameConstant.Constant.BOARD_COL; i++)
            {
                for (int j = 0; j < GameConstant.Constant.BOARD_ROW; j++)
                {
                    // Cells are added i-major, j-minor, so cell (i, j) becomes child i * BOARD_ROW
                    // + j, the index that CellAt reads.
                    GameObject cellObject = new GameObject("Cell" + i + "_" + j);
                    Util.Parent(gameObject, cellObject);
                    cellObject.transform.position = new Vector3(i, j, 0);
                    Cell cell = cellObject.AddComponent<Cell>();
                    cell.I = i;
                    cell.J = j;
                }
            }
            // The cells exist before the controller starts, so any updates it sends back can
            // already find them through CellAt.
            controller = new GameController();
            controller.StartController(this);
        }

        void OnDestroy()
        {
            controller.HandleEvent(GameConstant.Function.OnDestroyHandle, null);
        }

        public void ChoosenBall(Dictionary<string, object> param)
        {
            controller.HandleEvent(GameConstant.Function.OnPressCellHandle, param);
        }

        public void Undo()
        {
            controller.HandleEvent(GameConstant.Function.OnLoadUndoHandle, null);
        }

        public void Redo()
        {
            controller.HandleEvent(GameConstant.Function.OnLoadRedoHandle, null);
        }

        public void NewGame()
        {
            controller.HandleEvent(GameConstant.Function.OnResetGameHandle, null);
        }

        public void OnUpdateUI(string function, Dictionary<string, object> param)
        {
            // The function name picks an Updater method of this class by message, so the
            // controller's names must match those method names.
            gameObject.SendMessage(function, param);
        }

        void OnNewGameUpdater(Dictionary<string, object> param)
        {
            GameConstant.Control.Reset();
            ballChoosen = null;
            ShowMatrix(param);
        }

        /// <summary>
        /// The chosen ball may be gone from the restored board, so the choice is cleared.
        /// </summary>
        void OnLoadUndoUpdater(Dictionary<string, object> param)
        {
            GameConstant.Control.isPress = false;
            ballChoosen = null;
            ShowMatrix(param);
        }

        void OnLoadRedoUpdater(Dictionary<string, object> param)
        {
            OnLoadUndoUpdater(param);
        }

        void OnCreateBallUpdater(Dictionary<string, object> param)
        {
            AddBall((Point)param[GameConstant.Params.POINT], (int)param[GameConstant.Params.VALUE]);
        }

        void OnMoveBallUpdater(Dictionary<string, object> param)
        {
            PointList path = (PointList)param[GameConstant.Params.PATH];
            // isBallMove stays true while the controller handles the matrix update below. The loop
            // sets the ball onto each path cell in turn within one call, so only the last position
            // remains.
            isBallMove = true;
            for (int k = 0; k < path.Lenght; k++)
            {
                ballChoosen.transform.position = CellAt(path.List[k]).transform.position;
            }
            controller.HandleEvent(GameConstant.Function.OnUpdateMatrixHandle, null);
            isBallMove = false;
        }

        /// <summary>
        /// A queued ball in the end cell is removed: the model has written the moved ball over it.
        /// </summary>
        void OnUpdateMatrixUpdater(Dictionary<string, object> param)
        {
            GameObject ball = CellAt((Point)param[GameConstant.Params.POINT_START]).transform.GetChild(0).gameObject;
            Cell end = CellAt((Point)param[GameConstant.Params.POINT_END]);
            // Clearing must happen before AddChild, because clearing afterwards would destroy the
            // moved ball too.
            ClearCell(end);
            end.AddChild(ball);
            ball.GetComponent<Ball>().Refesh();
            GameConstant.Control.isPress = false;
            ballChoosen = null;
        }

        void OnCheckEatUpdater(Dictionary<string, object> param)
        {
            PointList list = (PointList)param[GameConstant.Params.POINT_LIST];
            for (int k = 0; k < list.Lenght; k++)
            {
                ClearCell(CellAt(list.List[k]));
            }
            // Each removed ball scores one point, so a line of five adds 5.
            ShowScore(score + list.Lenght);
        }

        void OnUpdateBallUpdater(Dictionary<string, object> param)
        {
            Cell cell = CellAt((Point)param[GameConstant.Params.POINT]);
            // The same ball object stays in the cell, and only its Status turns it from queued to
            // placed.
            cell.transform.GetChild(0).GetComponent<Ball>().Status = (int)GameConstant.BallType.Big;
        }

        void OnCantMoveUpdater(Dictionary<string, object> param)
        {
            Debug.Log("The ball can't move there.");
        }

        void OnGameOverUpdater(Dictionary<string, object> param)
        {
            Debug.Log("Game over. Score: " + score);
        }

        private void ShowMatrix(Dictionary<string, object> param)
        {
            // Every cell is emptied and refilled from the matrix, so no ball from the old board
            // remains. The score is replaced, not added to.
            int[,] matrix = (int[,])param[GameConstant.Params.MATRIX];
            for (int i = 0; i < GameConstant.Constant.BOARD_COL; i++)
            {
                for (int j = 0; j < GameConstant.Constant.BOARD_ROW; j++)
                {
                    Point point = new Point(i, j);
                    ClearCell(CellAt(point));
                    if (matrix[i, j] != 0)
                    {
                        AddBall(point, matrix[i, j]);
                    }
                }
            }
            ShowScore((int)param[GameConstant.Params.SCORE]);
        }

        /// <summary>
        /// A positive value is a placed ball of that color, a negative one a queued ball.
        /// </summary>
        private void AddBall(Point point, int value)
        {
            GameObject ball = new GameObject("Ball");
            Ball ballScript = ball.AddComponent<Ball>();
            // For example, -3 gives a queued ball with id 3, and 2 gives a placed ball with id 2.
            ballScript.id = Mathf.Abs(value);
            ballScript.Status = (int)(value > 0 ? GameConstant.BallType.Big : GameConstant.BallType.Small);
            CellAt(point).AddChild(ball);
        }

        private void ClearCell(Cell cell)
        {
            while (cell.transform.childCount > 0)
            {
                Destroy(cell.transform.GetChild(0).gameObject);
            }
        }

        public Cell CellAt(Point point)
        {
            // With BOARD_ROW at 9, point (2, 4) is child 22.
            return transform.GetChild(point.I * GameConstant.Constant.BOARD_ROW + point.J).GetComponent<Cell>();
        }

        private void ShowScore(int value)
        {
            score = value;
            Debug.Log("Score: " + score);
        }
    }
}
