/*
 * Turns a click on one board cell into a selection or a move request for the game view. While no
 * ball is chosen, clicking a cell whose first child is a Ball with non-zero Status picks that ball
 * and sends its cell and color id. Once a ball is chosen, clicking an empty cell or a Status 0
 * ball sends this cell as the move target, and clicking another ball switches the selection. The
 * shared isPress flag and GameView.ballChoosen carry the selection from one clicked cell to the
 * next.
 */
using UnityEngine;
using System.Collections.Generic;
using Manager;

namespace Line.Game
{
    public class Cell : MonoBehaviour
    {
        /// <summary>
        /// Column and row index of this cell on the board; every Point sent on a click is built
        /// from them.
        /// </summary>
        public int I;
        public int J;
        GameView gameView;

        public Cell()
        {
        }

        void Start()
        {
            if (gameView == null)
            {
                gameView = GameView.Instance;
            }
        }
        public void AddChild(GameObject child)
        {
            Util.Parent(this.gameObject, child);
        }

        void OnMouseDown ()
        {
            // The pause, lose and ball-moving flags block all input, so no selection can change
            // during an animation or after game over.
            if (GameConstant.Control.isGamePause || GameConstant.Control.isLose || GameView.isBallMove)
            {
                return;
            }

            // First press: an empty cell or a Status 0 ball is ignored, so only a real ball can be
            // picked.
            if (GameConstant.Control.isPress == false)
            {
                if (transform.childCount == 0)
                {
                    return;
                }
                GameObject ball = transform.GetChild(0).gameObject;
                Ball ballScript = ball.GetComponent<Ball>();
                int status = ballScript.Status;
                if (status == 0)
                {
                    return;
                }

                ballScript.Zoom();
                GameConstant.Control.isPress = true;
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add(GameConstant.Params.IS_START, false);
                param.Add(GameConstant.Params.POINT, new Point(I, J));
                param.Add(GameConstant.Params.VALUE, ballScript.id);
                GameView.ballChoosen = ball;
                gameView.ChoosenBall(param);

                SoundManager.PlaySound(Singleton<ListSound>.Instance.SoundSelect());
                VibrateManager.Vibrate();

            } else if (gameObject.transform.childCount == 0 || transform.GetChild(0).gameObject.GetComponent<Ball>().Status == 0)
            {            

                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add(GameConstant.Params.IS_START, true);
                param.Add(GameConstant.Params.POINT, new Point(I, J));

                gameView.ChoosenBall(param);
            }
            else
            {
                // A ball is already chosen and another ball was clicked. The old ball is refreshed
                // before the new one is zoomed, so only one stays highlighted. Clicking the chosen
                // ball again changes nothing.
                GameObject ball = transform.GetChild(0).gameObject;
                if (GameView.ballChoosen == ball)
                {
                    return;
                }

                Ball ballScript = ball.GetComponent<Ball>();
                GameView.ballChoosen.GetComponent<Ball>().Refesh();
                ballScript.Zoom();
                GameView.ballChoosen = ball;
                GameConstant.Control.isPress = true;

                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add(GameConstant.Params.IS_START, false);
                param.Add(GameConstant.Params.POINT, new Point(I, J));
                param.Add(GameConstant.Params.VALUE, ballScript.id);
                gameView.ChoosenBall(param);
                SoundManager.PlaySound(Singleton<ListSound>.Instance.SoundSelect());
                VibrateManager.Vibrate();
            }

        }

    }
}
