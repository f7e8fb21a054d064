/*
 * Immutable integer width and height pair, set once by the constructor.
 */
namespace Elvera.Gos.Sdk
{
    public class GOSSize
    {
        public int Width { get; private set; }
        public int Height { get; private set; }

        public GOSSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }
}
