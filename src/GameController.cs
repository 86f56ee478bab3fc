/*
 * Sits between the board view and GameLogic. View events reach it through the registered handlers;
 * it updates GameLogic's fields and reports results back through View.OnUpdateUI with a parameter
 * dictionary. A move takes two presses: the first stores the start cell and color in GameLogic,
 * and the second searches a path and either sends it to the view or reports that the ball cannot
 * move. GameLogic holds a reference back to this controller and calls its public forwarding
 * methods while it changes the board.
 */
using UnityEngine;
using System.Collections.Generic;

using Core;
using Manager;

namespace Line.Game
{
    public class GameController : UIController
    {
        private GameLogic gameLogic;

        public GameController()
        {
            if (gameLogic == null)
            {
                // GameLogic receives this instance so its board updates can call back into
                // OnEndMoveBall, UpdateBall, CreateBall, CheckEat and GameOver.
                gameLogic = new GameLogic(this);
            }
        }

        public void GameOver() {
            View.OnUpdateUI(GameConstant.Function.OnGameOverUpdater, null);
        }

        //EVENTS ========================================
        public override void StartController(IView view)
        {
            base.StartController(view);
            // Handlers are registered before the first board is dealt. OnDestroyHandle removes the
            // same six.
            RegisterHandlerEvents();
            NewGame();
        }

        private void OnResetGameHandle(Dictionary<string, object> pa)
        {
            gameLogic.NewGame();
            Dictionary<string, object> param = new Dictionary<string, object>();
            // Score is sent as a literal 0, which matches what gameLogic.NewGame has just set.
            param.Add(GameConstant.Params.SCORE, 0);
            param.Add(GameConstant.Params.MATRIX, gameLogic.matrix);
            View.OnUpdateUI(GameConstant.Function.OnNewGameUpdater, param);
        }

        private void RegisterHandlerEvents()
        {
            RegisterHandlerEvent(OnPressCellHandle);
            RegisterHandlerEvent(OnUpdateMatrixHandle);
            RegisterHandlerEvent(OnDestroyHandle);
            RegisterHandlerEvent(OnResetGameHandle);
            RegisterHandlerEvent(OnLoadUndoHandle);
            RegisterHandlerEvent(OnLoadRedoHandle);
        }

        private void UnRegisterHandlerEvents()
        {
            UnRegisterHandlerEvent(OnPressCellHandle);
            UnRegisterHandlerEvent(OnUpdateMatrixHandle);
            UnRegisterHandlerEvent(OnDestroyHandle);
            UnRegisterHandlerEvent(OnResetGameHandle);
            UnRegisterHandlerEvent(OnLoadUndoHandle);
            UnRegisterHandlerEvent(OnLoadRedoHandle);
        }
        //NON EVENTS ====================================
        public void OnUpdateMatrixHandle(Dictionary<string, object> param)
        {
            // Runs a full turn on the stored start, target and color. The view hears about it
            // through the forwarding methods below, which GameLogic calls during the update.
            gameLogic.UpdateMatrix();
        }

        public void OnEndMoveBall(Dictionary<string, object> pa)
        {
            // Sends the start, end and color of the move that GameLogic has just written into the
            // matrix. UpdateMatrix calls it before any line is checked.
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add(GameConstant.Params.POINT_START, new Point(gameLogic.startX, gameLogic.startY));
            param.Add(GameConstant.Params.POINT_END, new Point(gameLogic.endX, gameLogic.endY));
            param.Add(GameConstant.Params.VALUE, gameLogic.values);
            View.OnUpdateUI(GameConstant.Function.OnUpdateMatrixUpdater, param);
        }

        public void UpdateBall(Dictionary<string, object> param)
        {
            View.OnUpdateUI(GameConstant.Function.OnUpdateBallUpdater, param);
        }

        public void CreateBall(Dictionary<string, object> param)
        {
            View.OnUpdateUI(GameConstant.Function.OnCreateBallUpdater, param);
        }

        public void CheckEat(Dictionary<string, object> param)
        {
            View.OnUpdateUI(GameConstant.Function.OnCheckEatUpdater, param);
        }


        private void OnPressCellHandle(Dictionary<string, object> param)
        {
            // A false flag means a ball was picked, so only its cell and color are stored for the
            // next press. A true flag means a target was pressed, so the path runs from the stored
            // start to this cell.
            bool start = (bool) param[GameConstant.Params.IS_START];
            if (start == false)
            {
                Point point = (Point)param[GameConstant.Params.POINT];
                gameLogic.startX = point.I;
                gameLogic.startY = point.J;
                gameLogic.values = (int)param[GameConstant.Params.VALUE];

            }
            else
            {
                Point point = (Point)param[GameConstant.Params.POINT];
                gameLogic.endX = point.I;
                gameLogic.endY = point.J;

                // FindPath returns cells ordered from the start to the target, both included. It
                // returns a length of 0 when empty and preview cells do not connect the two.
                PointList path = gameLogic.FindPath(gameLogic.matrix,gameLogic.startX, gameLogic.startY, gameLogic.endX, gameLogic.endY);
                if (path.Lenght == 0)
                {
                    View.OnUpdateUI(GameConstant.Function.OnCantMoveUpdater, null);
                }
                else
                {
                    Dictionary<string, object> pa = new Dictionary<string, object>();
                    pa.Add(GameConstant.Params.PATH, path);
                    pa.Add(GameConstant.Params.ROW, gameLogic.row);
                    View.OnUpdateUI(GameConstant.Function.OnMoveBallUpdater, pa);
                }

                
            }
        }

        private void OnLoadUndoHandle(Dictionary<string, object> para)
        {
            // Undo and redo change gameLogic's matrix and score in place. The whole board and the
            // score are then sent so the view can redraw from them.
            gameLogic.LoadUndo();
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add(GameConstant.Params.SCORE, gameLogic.score);
            param.Add(GameConstant.Params.MATRIX, gameLogic.matrix);
            View.OnUpdateUI(GameConstant.Function.OnLoadUndoUpdater, param);
        }

        private void OnLoadRedoHandle(Dictionary<string, object> para)
        {
            gameLogic.LoadRedo();
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add(GameConstant.Params.SCORE, gameLogic.score);
            param.Add(GameConstant.Params.MATRIX, gameLogic.matrix);
            View.OnUpdateUI(GameConstant.Function.OnLoadRedoUpdater, param);
        }

        public void NewGame(){
            gameLogic.NewGame();
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add(GameConstant.Params.SCORE, 0);
            param.Add(GameConstant.Params.MATRIX, gameLogic.matrix);
            View.OnUpdateUI(GameConstant.Function.OnNewGameUpdater, param);
        }

        private void OnDestroyHandle(Dictionary<string, object> param)
        {
            UnRegisterHandlerEvents();
        }
    }
}
