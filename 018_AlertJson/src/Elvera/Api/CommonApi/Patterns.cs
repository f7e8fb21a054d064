/*
 * Classifies an API result as a not-authorized failure by probing it for any of three error codes.
 * FindNotAuthorized asks FindError for each code in turn and returns the first match. Null stands
 * for an F# None when none of the codes is present. ErrorMatcher is a function object from a
 * (code, value) pair to bool that holds the error code it was built with.
 */
using System;
using System.Diagnostics;

using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;
using Elvera.Batteries.Errors;
using System.Runtime.CompilerServices;

namespace Elvera.Api.CommonApi {
    [CompilationMapping(SourceConstructFlags.Module)]
    internal static partial class Patterns {
        [SpecialName]
        internal static FSharpOption<Tuple<string, JsonValue>> FindNotAuthorized(Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>> r) {
            // The order matters: if a result carries more than one of these codes, the match
            // returned is for the earliest code in this chain.
            FSharpOption<Tuple<string, JsonValue>> fSharpOption = Patterns.FindError("notAuthorized", r);
            FSharpOption<Tuple<string, JsonValue>> fSharpOption2;
            if (fSharpOption != null) {
                fSharpOption2 = fSharpOption;
            }
            else {
                FSharpOption<Tuple<string, JsonValue>> fSharpOption3 = Patterns.FindError("not_authorized", r);
                if (fSharpOption3 != null) {
                    fSharpOption2 = fSharpOption3;
                }
                else {
                    FSharpOption<Tuple<string, JsonValue>> fSharpOption4 = Patterns.FindError("not_allowed", r);
                    if (fSharpOption4 != null) {
                        fSharpOption2 = fSharpOption4;
                    }
                    else {
                        // A null FSharpOption is F#'s None, so callers see this as no match.
                        fSharpOption2 = null;
                    }
                }
            }
            FSharpOption<Tuple<string, JsonValue>> result = fSharpOption2;
            return result;
        }

        [Serializable]
        internal sealed partial class ErrorMatcher : FSharpFunc<Tuple<string, JsonValue>, bool> {
            /// <summary>
            /// Set only by the constructor below.
            /// </summary>
            public string error;

            [DebuggerNonUserCode]
            internal ErrorMatcher(string error) {
                this.error = error;
            }
        }
    }
}
