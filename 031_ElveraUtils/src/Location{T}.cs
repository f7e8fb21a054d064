namespace Elvera.Utils
{
    /// <summary>
    /// A point on the screen, such as a window's top-left corner.
    /// </summary>
    public readonly struct Location<T>
    {
        public Location(T x, T y)
        {
            X = x;
            Y = y;
        }

        public T X { get; }

        public T Y { get; }
    }
}
