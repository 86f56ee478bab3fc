/*
 * Holds the board size, the static flags that gate input and game flow, and the string keys and
 * names passed between the cell, controller and logic code. Params keys index the
 * Dictionary<string, object> messages built on each click and board change. Function names choose
 * which view update View.OnUpdateUI runs.
 */
using UnityEngine;

namespace Line.Game
{
	public class GameConstant
	{

		public class Constant
		{
			/// <summary>
			/// The board is 9 by 9. GameLogic sizes its matrix, undo copies and path queues from
			/// these values.
			/// </summary>
			public static readonly int BOARD_COL = 9;
			public static readonly int BOARD_ROW = 9;
		}

		/// <summary>
		/// For control logic level game
		/// </summary>
		public class Control
		{
			/// <summary>
			/// These are static, so one set of flags is shared by every cell and by the game logic.
			/// isLose is set by GameLogic's game-over check, and isPress is set to true when a ball
			/// is chosen.
			/// </summary>
			public static bool isGamePause = false;
			public static bool isLose = false;
			public static bool isPress = false;
			public static void Reset()
			{
				isGamePause = false;
				isLose = false;
				isPress = false;
			}
		}
		/// <summary>
		/// Prames using in  game
		/// </summary>
		public class Params
		{
			public static readonly string POINT = "point";
			public static readonly string POSITION = "position";
			public static readonly string GAMEOBJECT = "gameObject";
			/// <summary>
			/// IS_START is false for the press that picks a ball and true for the press on the
			/// target cell.
			/// </summary>
			public static readonly string IS_START = "start";
			public static readonly string SCORE = "score";
			public static readonly string MATRIX = "matrix";
			public static readonly string PATH = "path";
			public static readonly string ROW = "row";
			public static readonly string COL = "col";
			public static readonly string VALUE = "value";
			public static readonly string POINT_START = "point_start";
			public static readonly string POINT_END = "point_end";
			public static readonly string POINT_LIST = "point_list";
		}

		public class Function 
		{
			public static readonly string OnHandlerPauseGame = "OnHandlerPauseGame";
			public static readonly string OnLoadUndoUpdater = "OnLoadUndoUpdater";
			public static readonly string OnLoadRedoUpdater = "OnLoadRedoUpdater";
			public static readonly string OnNewGameUpdater = "OnNewGameUpdater";
			public static readonly string OnMoveBallUpdater = "OnMoveBallUpdater";
			public static readonly string OnCheckEatUpdater = "OnCheckEatUpdater";
			public static readonly string OnUpdateBallUpdater = "OnUpdateBallUpdater";
			public static readonly string OnUpdateMatrixUpdater = "OnUpdateMatrixUpdater";
			public static readonly string OnCreateBallUpdater = "OnCreateBallUpdater";
			public static readonly string OnCantMoveUpdater = "OnCantMoveUpdater";
			public static readonly string OnGameOverUpdater = "OnGameOverUpdater";

			public static readonly string OnUpdateMatrixHandle = "OnUpdateMatrixHandle";
			public static readonly string OnPressCellHandle = "OnPressCellHandle";
			public static readonly string OnDestroyHandle = "OnDestroyHandle";
			public static readonly string OnLoadRedoHandle = "OnLoadRedoHandle";
			public static readonly string OnLoadUndoHandle = "OnLoadUndoHandle";
			public static readonly string OnResetGameHandle = "OnResetGameHandle";
		}

		public enum BallType
		{
			Small,
			Big
		}


	}
}
