using Microsoft.FSharp.Core;

namespace Elvera.Batteries
{
    public static class Option
    {
        /// <summary>
        /// Some for a value, None for null.
        /// </summary>
        public static FSharpOption<T> ofNullable<T>(T? x) where T : struct
        {
            return x.HasValue ? FSharpOption<T>.Some(x.Value) : null;
        }

        /// <summary>
        /// True for Some (None is null).
        /// </summary>
        public static bool IsSome<T>(this FSharpOption<T> x)
        {
            return FSharpOption<T>.get_IsSome(x);
        }
    }
}
