namespace Elvera.Common.Batteries
{
    public static class Funcs
    {
        /// <summary>
        /// The identity function, for operators that take a selector.
        /// </summary>
        public static T Self<T>(T value) => value;
    }
}
