/*
 * Plain data holders: an error carrying a message, and an integer rectangle whose values are set
 * only through its constructor.
 */
namespace Elvera.Gos.Sdk
{
    public class GOSError
    {
        public string ErrorMessage { get; set; }
    }

    public class GOSRect
    {
        public int X { get; private set; }
        public int Y { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        public GOSRect(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }
}
