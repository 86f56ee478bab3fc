namespace Line.Game
{
    /// <summary>
    /// The first Lenght entries of List are used; List holds a path over the whole board.
    /// </summary>
    public class PointList
    {
        public Point[] List = new Point[GameConstant.Constant.BOARD_COL * GameConstant.Constant.BOARD_ROW];
        public int Lenght;
    }
}
