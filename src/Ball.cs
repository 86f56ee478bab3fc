using UnityEngine;

namespace Line.Game
{
    /// <summary>
    /// Status holds a GameConstant.BallType: Small for a queued ball that can't be picked, Big for
    /// a placed one.
    /// </summary>
    public class Ball : MonoBehaviour
    {
        public int id;
        public int Status;

        public void Zoom()
        {
            transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }

        public void Refesh()
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
