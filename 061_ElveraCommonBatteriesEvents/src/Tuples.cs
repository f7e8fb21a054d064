namespace Elvera.Common.Batteries
{
    public static class Tuples
    {
        /// <summary>
        /// The pair of the two values, for operators that take a result selector.
        /// </summary>
        public static (T1, T2) Create<T1, T2>(T1 first, T2 second) => (first, second);
    }
}
