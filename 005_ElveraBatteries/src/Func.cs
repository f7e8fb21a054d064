namespace Elvera.Batteries
{
    public static class Func
    {
        /// <summary>The identity function, for selectors that take the item itself.</summary>
        public static T Self<T>(T x)
        {
            return x;
        }
    }
}
