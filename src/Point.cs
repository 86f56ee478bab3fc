/*
 * A board coordinate; as a class with no Equals, two Points compare by reference.
 */
namespace Line.Game
{
    public class Point
    {
        public int I;
        public int J;

        public Point(int i, int j)
        {
            I = i;
            J = j;
        }
    }
}
