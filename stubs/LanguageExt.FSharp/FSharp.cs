// Stand-in for LanguageExt.FSharp (not served for LanguageExt 4): converts F# options, which the
// checking API's records carry, to LanguageExt options, which the add-in's model keeps.
using Microsoft.FSharp.Core;

namespace LanguageExt
{
    public static class FSharp
    {
        /// <summary>Some of the value for an F# Some, None for an F# None (null).</summary>
        public static Option<T> fs<T>(this FSharpOption<T> option)
        {
            return FSharpOption<T>.get_IsSome(option) ? Prelude.Some(option.Value) : Option<T>.None;
        }
    }
}
