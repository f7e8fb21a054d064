// Stand-in for LanguageExt.FSharp (not served for LanguageExt 4): converts between F# options, which
// the checking API's records carry, and LanguageExt options, which the add-in's model keeps.
// Callers write fs(x) (with using static) and x.fs(): the first needs plain static methods, the
// second extension methods, which using static does not import as plain names.
using Microsoft.FSharp.Core;

namespace LanguageExt
{
    public static class FSharp
    {
        /// <summary>Some of the value for an F# Some, None for an F# None (null).</summary>
        public static Option<T> fs<T>(FSharpOption<T> option)
        {
            return FSharpOption<T>.get_IsSome(option) ? Prelude.Some(option.Value) : Option<T>.None;
        }

        /// <summary>An F# Some of the value, an F# None (null) for None.</summary>
        public static FSharpOption<T> fs<T>(Option<T> option)
        {
            return option.MatchUnsafe(FSharpOption<T>.Some, () => null);
        }
    }

    public static class FSharpExtensions
    {
        /// <summary>Some of the value for an F# Some, None for an F# None (null).</summary>
        public static Option<T> fs<T>(this FSharpOption<T> option) => FSharp.fs(option);
    }
}
