using System;
using Elvera.Batteries.Errors;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Elvera.Api.CommonApi
{
    internal static partial class Patterns
    {
        /// <summary>The first error of a failed call whose message is the given error, or None.</summary>
        internal static FSharpOption<Tuple<string, JsonValue>> FindError(string error, Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>> r)
        {
            if (r is Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>.Error failed)
                return ArrayModule.TryFind(new ErrorMatcher(error), failed.Item.Item1);
            return null;
        }

        internal sealed partial class ErrorMatcher
        {
            public override bool Invoke(Tuple<string, JsonValue> e)
            {
                return string.Equals(e.Item1, this.error);
            }
        }
    }
}
