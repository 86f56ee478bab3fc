/*
 * Runs the game from a console: it creates the GameView, then reads one command per line from
 * standard input until input ends or quit is typed. A pair of in-range numbers becomes a tap on
 * that cell, and undo, redo and new call the view's matching methods. The board is printed once at
 * start and again after every command, including a command that only printed the usage line.
 */
using System;
using System.Text;
using UnityEngine;
using Line.Game;

namespace Example
{
    /// <summary>
    /// Does the engine's part: loads the game view as its scene would, turns input lines into taps
    /// and button presses, and prints the board.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            GameObject game = new GameObject("GameView");
            GameView view = game.AddComponent<GameView>();
            Print(view);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string command = line.Trim();
                string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                int i, j;
                // The range check must come before CellAt, which picks a child by I * BOARD_ROW +
                // J, so a J equal to BOARD_ROW could land on the first cell of the next row
                // instead of failing.
                if (words.Length == 2 && int.TryParse(words[0], out i) && int.TryParse(words[1], out j)
                    && i >= 0 && i < GameConstant.Constant.BOARD_COL && j >= 0 && j < GameConstant.Constant.BOARD_ROW)
                {
                    view.CellAt(new Point(i, j)).gameObject.SendMessage("OnMouseDown");
                }
                else if (command == "undo")
                {
                    view.Undo();
                }
                else if (command == "redo")
                {
                    view.Redo();
                }
                else if (command == "new")
                {
                    view.NewGame();
                }
                else if (command == "quit")
                {
                    // Destroying the object runs GameView.OnDestroy, which sends the controller
                    // its destroy event before the program ends.
                    GameObject.Destroy(game);
                    return;
                }
                else
                {
                    Console.WriteLine("usage: I J (tap the cell in row I, column J, 0-8) | undo | redo | new | quit");
                }
                Print(view);
            }
        }

        /// <summary>
        /// A placed ball shows its color, a queued one its color in parentheses, the chosen one in
        /// brackets.
        /// </summary>
        static void Print(GameView view)
        {
            StringBuilder board = new StringBuilder("     0  1  2  3  4  5  6  7  8\n");
            for (int i = 0; i < GameConstant.Constant.BOARD_COL; i++)
            {
                board.Append(i + "  ");
                for (int j = 0; j < GameConstant.Constant.BOARD_ROW; j++)
                {
                    Transform cell = view.CellAt(new Point(i, j)).transform;
                    // Only a cell's first child is read as its ball.
                    Ball ball = cell.childCount == 0 ? null : cell.GetChild(0).GetComponent<Ball>();
                    if (ball == null)
                    {
                        board.Append(" . ");
                    }
                    else if (ball.Status == (int)GameConstant.BallType.Small)
                    {
                        board.Append("(" + ball.id + ")");
                    }
                    else
                    {
                        // The choice is read from the scale: Zoom makes it 1.2 and Refesh puts it
                        // back to 1.
                        board.Append(ball.transform.localScale.x > 1 ? "[" + ball.id + "]" : " " + ball.id + " ");
                    }
                }
                board.Append('\n');
            }
            Console.Write(board);
        }
    }
}
