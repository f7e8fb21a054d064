/*
 * Orders AuthDetails values field by field and maps server strings and tokens to auth types. Both
 * comparison methods compare username, authToken, csrfToken, tdiToken and elveraAuthPolicy in that
 * order and return the first nonzero result, so a later field matters only when all earlier ones
 * are equal. ParseNotAuthorizedReason turns a reason code into an AuthUserNotAuthorized case. Each
 * cookie builder wraps one token as a single name/value pair in an F# list.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Elvera.Auth.Interfaces;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace AuthFlows
{
    internal static class AuthDetailsComparers
    {
        /// <summary>
        /// Compares the option fields with the shared GenericComparer. Example: usernames "ann" and
        /// "ann" give 0, then authTokens "x" and "y" give a negative value, which is returned
        /// without looking at any option field.
        /// </summary>
        internal static int CompareDetails(AuthDetails @this, AuthDetails   obj, Unit unitVar)
        {
            int i;
            // Ordinal comparison goes by UTF-16 code units, so case and culture are not folded,
            // and a null username sorts before any non-null one.
            i = string.CompareOrdinal(@this.username, obj.username);
            if (i < 0) {
                return i;
            }
            else if (i > 0) {
                return i;
            }
            i = string.CompareOrdinal(@this.authToken, obj.authToken);
            if (i < 0) {
                return i;
            }
            else if (i > 0) {
                return i;
            }
            // From here the fields are options, compared through F# generic comparison rather than
            // as raw strings.
            i = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(LanguagePrimitives.GenericComparer, @this.csrfToken, obj.csrfToken);
            if (i < 0) {
                return i;
            }
            else if (i > 0) {
                return i;
            }
            i = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(LanguagePrimitives.GenericComparer, @this.tdiToken, obj.tdiToken);
            if (i < 0) {
                return i;
            }
            else if (i > 0) {
                return i;
            }
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(LanguagePrimitives.GenericComparer, @this.elveraAuthPolicy, obj.elveraAuthPolicy);
        }
        /// <summary>
        /// Same order and short-circuiting as CompareDetails, but the option fields use the
        /// caller's comparer; username and authToken stay ordinal whatever comp is.
        /// </summary>
        internal static int CompareDetailsWithComparer(IComparer comp, AuthDetails @this, AuthDetails   objTemp, Unit unitVar)
        {
            int i;
            i = string.CompareOrdinal(@this.username, objTemp.username);
            if (i < 0) {
                return i;
            }
            else if (i > 0) {
                return i;
            }
            i = string.CompareOrdinal(@this.authToken, objTemp.authToken);
            if (i < 0) {
                return i;
            }
            else if (i > 0) {
                return i;
            }
            i = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, @this.csrfToken, objTemp.csrfToken);
            if (i < 0) {
                return i;
            }
            else if (i > 0) {
                return i;
            }
            i = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, @this.tdiToken, objTemp.tdiToken);
            if (i < 0) {
                return i;
            }
            else if (i > 0) {
                return i;
            }
            // The last field's result is returned as is, so 0 here means every compared field
            // matched.
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, @this.elveraAuthPolicy, objTemp.elveraAuthPolicy);
        }

        [Serializable]
        internal sealed class ParseNotAuthorizedReason : FSharpFunc<string, AuthUserNotAuthorized> {
            [DebuggerNonUserCode]
            internal ParseNotAuthorizedReason()
            {
            }
            /// <summary>
            /// Matches reason codes with exact ordinal, case-sensitive equality; "failure", a
            /// padded string, null or any unlisted code all map to Unknown rather than throwing.
            /// </summary>
            public override AuthUserNotAuthorized Invoke(string   _arg1)
            {
                if (string.Equals(_arg1, "FAILURE")) {
                    return AuthUserNotAuthorized.FAILURE;
                }
                else if (string.Equals(_arg1, "FB_LOGIN_REQUIRE_EMAIL")) {
                    return AuthUserNotAuthorized.FB_LOGIN_REQUIRE_EMAIL;
                }
                else if (string.Equals(_arg1, "USE_GOOGLE_LOGIN")) {
                    return AuthUserNotAuthorized.USE_GOOGLE_LOGIN;
                }
                else if (string.Equals(_arg1, "USE_FB_LOGIN")) {
                    return AuthUserNotAuthorized.USE_FB_LOGIN;
                }
                else if (string.Equals(_arg1, "USE_EMAIL_LOGIN")) {
                    return AuthUserNotAuthorized.USE_EMAIL_LOGIN;
                }
                else if (string.Equals(_arg1, "NOT_CONFIRMED")) {
                    return AuthUserNotAuthorized.NOT_CONFIRMED;
                }
                else if (string.Equals(_arg1, "INSTITUTION_LICENCE_FAILURE")) {
                    return AuthUserNotAuthorized.INSTITUTION_LICENCE_FAILURE;
                }
                else {
                    // Catch-all for every string not matched above, so the function never throws.
                    return AuthUserNotAuthorized.Unknown;
                }
            }
        }

        [Serializable]
        internal sealed class CsrfCookieBuilder : FSharpFunc<string, FSharpList<Tuple<string, string>>> {
            [DebuggerNonUserCode]
            internal CsrfCookieBuilder()
            {
            }
            /// <summary>
            /// Returns a one-element list [("csrf-token", csrfToken)], passing the token through
            /// unchanged, null included.
            /// </summary>
            public override FSharpList<Tuple<string, string>> Invoke(string   csrfToken)
            {
                return FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("csrf-token", csrfToken), FSharpList<Tuple<string, string>>.Empty);
            }
        }

        [Serializable]
        internal sealed class TdiCookieBuilder : FSharpFunc<string, FSharpList<Tuple<string, string>>> {
            [DebuggerNonUserCode]
            internal TdiCookieBuilder()
            {
            }
            /// <summary>
            /// Returns [("tdi", tdiToken)] as a one-element list with the token unchanged.
            /// </summary>
            public override FSharpList<Tuple<string, string>> Invoke(string   tdiToken)
            {
                return FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("tdi", tdiToken), FSharpList<Tuple<string, string>>.Empty);
            }
        }

        [Serializable]
        internal sealed class TdiCookieListBuilder : FSharpFunc<string, FSharpList<Tuple<string, string>>> {
            [DebuggerNonUserCode]
            internal TdiCookieListBuilder()
            {
            }
            /// <summary>
            /// Gives the same single ("tdi", tdiToken) pair as TdiCookieBuilder, so either one can
            /// build the tdi cookie entry.
            /// </summary>
            public override FSharpList<Tuple<string, string>> Invoke(string   tdiToken)
            {
                return FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("tdi", tdiToken), FSharpList<Tuple<string, string>>.Empty);
            }
        }
    }
}
