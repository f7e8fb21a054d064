using System;

namespace Elvera.Batteries
{
    /// <summary>
    /// Argument checks for constructors and services.
    /// </summary>
    public static class Guard
    {
        /// <summary>
        /// Returns value; a null value throws ArgumentNullException naming the argument.
        /// </summary>
        public static T CheckIfNull<T>(this T value, string name)
        {
            if (value == null)
                throw new ArgumentNullException(name);
            return value;
        }

        /// <summary>
        /// Returns value; a negative value throws ArgumentOutOfRangeException naming the argument.
        /// </summary>
        public static int CheckIfGreaterOrZero(int value, string name)
        {
            if (value < 0)
                throw new ArgumentOutOfRangeException(name);
            return value;
        }

        public static void ArgumentNotNull(this object value, string name)
        {
            if (value == null)
                throw new ArgumentNullException(name);
        }
    }
}
