/*
 * An immutable pair of integer coordinates; the setters are private, so X and Y are fixed by the
 * constructor.
 */
namespace Assets.Classes.Foundation.Classes
{
    public struct Point2
    {
        public Point2(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; private set; }
        public int Y { get; private set; }
    }
}
