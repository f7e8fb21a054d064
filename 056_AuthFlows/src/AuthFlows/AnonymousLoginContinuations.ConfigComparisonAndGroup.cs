using System;
using System.Collections.Generic;
using System.Diagnostics;
using Elvera.Auth.AuthApi;
using Elvera.Auth.Data;
using Elvera.Auth.Interfaces;
using Elvera.Batteries.Errors;
using Elvera.Http;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace AuthFlows
{
    /// <summary>
    /// The rest of the module: AuthApiConfig's field-by-field comparison past its first two fields,
    /// the signed-in status that a parsed user makes, and the two requests that SetFreemiumGroup and
    /// GetSsoInfo need.
    /// </summary>
    internal static partial class AnonymousLoginContinuations
    {
        private static string[] RemainingFields(AuthApiConfig config)
        {
            return new[] { config.codeExchangeLogInUrl, config.logOutUrl, config.getUserUrl, config.syncUrl, config.groupUrl, config.limitedLoginKeyUrl, config.originHeader, config.app, config.clientId };
        }

        /// <summary>newLogInUrlOrder is the (non-negative) comparison of newLogInUrl; a tie goes on to the remaining fields, ordinally.</summary>
        internal static int CompareRemaining(AuthApiConfig @this, AuthApiConfig obj, int newLogInUrlOrder, Unit unitVar)
        {
            if (newLogInUrlOrder > 0)
                return newLogInUrlOrder;
            string[] mine = RemainingFields(@this), theirs = RemainingFields(obj);
            for (int i = 0; i < mine.Length; i++)
            {
                int num = string.CompareOrdinal(mine[i], theirs[i]);
                if (num != 0)
                    return num;
            }
            return 0;
        }

        /// <summary>All the fields are strings, compared ordinally whatever the comparer.</summary>
        internal static int CompareRemainingWith(AuthApiConfig @this, AuthApiConfig obj, int newLogInUrlOrder, Unit unitVar)
        {
            return CompareRemaining(@this, obj, newLogInUrlOrder, unitVar);
        }

        internal static bool EqualsRemainingWith(AuthApiConfig @this, AuthApiConfig obj, Unit unitVar)
        {
            return CompareRemaining(@this, obj, 0, unitVar) == 0;
        }

        internal static bool EqualsRemaining(AuthApiConfig @this, AuthApiConfig obj, Unit unitVar)
        {
            return string.Equals(@this.newLogInUrl, obj.newLogInUrl) && EqualsRemainingWith(@this, obj, unitVar);
        }

        internal static int HashFields(AuthApiConfig @this, Unit unitVar)
        {
            string[] remaining = RemainingFields(@this);
            string[] fields = new string[remaining.Length + 2];
            fields[0] = @this.anonymousUrl;
            fields[1] = @this.newLogInUrl;
            remaining.CopyTo(fields, 2);
            int num = 0;
            for (int i = fields.Length - 1; i >= 0; i--)
                num = -1640531527 + ((fields[i] == null ? 0 : fields[i].GetHashCode()) + ((num << 6) + (num >> 2)));
            return num;
        }

        /// <summary>
        /// A user read from the answer to the anonymous-or-user request: signed in (anonymously or
        /// not) with the tokens of the answer. That request knows no user name.
        /// </summary>
        internal static AuthStatusInternal<Tuple<AuthDetails, AuthUserData>> CreateAuthStatus(AuthClient client, string token, FSharpOption<string> csrfToken, FSharpOption<string> tdiToken, FSharpOption<string> authPolicy, AuthUserData userData)
        {
            client.log.Trace<string>("User data parsed.");
            return AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>.NewAuthLoggedIn(new Tuple<AuthDetails, AuthUserData>(new AuthDetails("", token, csrfToken, tdiToken, authPolicy), userData));
        }

        /// <summary>A user read with the details of a session: the session's user name goes on, with the tokens of the answer.</summary>
        internal static AuthStatusInternal<Tuple<AuthDetails, AuthUserData>> getAuthResult(AuthClient client, AuthDetails auth, string token, FSharpOption<string> csrfToken, FSharpOption<string> tdiToken, FSharpOption<string> authPolicy, AuthUserData userData)
        {
            client.log.Trace<string>("User data parsed.");
            return AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>.NewAuthLoggedIn(new Tuple<AuthDetails, AuthUserData>(new AuthDetails(auth.username, token, csrfToken, tdiToken, authPolicy), userData));
        }

        /// <summary>A user body that does not read is an error of the request, as a failed connection is.</summary>
        internal static Exception ConvertJsonError(AuthClient client, JsonError je)
        {
            Exception exception = JsonError.toException.Invoke(je);
            client.log.WarnException("User data can't be parsed", exception);
            return exception;
        }

        /// <summary>Adds the session's user to a group: a form POST of the group's name with the session's cookies.</summary>
        [Serializable]
        internal sealed class PostGroupAsync : FSharpFunc<Unit, FSharpAsync<Result<HttpResp, Exception>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthClient @this;
            public AuthDetails auth;
            public string group;

            public override FSharpAsync<Result<HttpResp, Exception>> Invoke(Unit unitVar0)
            {
                return IHttpClientEx.PostFormWithCookies(IHttpClientEx.WithCsrfHeader(this.@this.http, this.auth.csrfToken), new Uri(this.@this.config.groupUrl),
                    AuthDetails.converToCookies(this.auth.authToken, this.auth.csrfToken, this.auth.tdiToken),
                    FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("group", this.group), FSharpList<Tuple<string, string>>.Empty));
            }
        }

        /// <summary>GetSsoInfo's answer: the managed-mode facts, or None when they could not be had (the error is logged where it arose).</summary>
        [Serializable]
        internal sealed class EdcResultToOption : FSharpFunc<Result<AuthEDC, Exception>, FSharpAsync<FSharpOption<AuthEDC>>>
        {
            public override FSharpAsync<FSharpOption<AuthEDC>> Invoke(Result<AuthEDC, Exception> result)
            {
                FSharpOption<AuthEDC> edc = result is Result<AuthEDC, Exception>.Ok ok ? FSharpOption<AuthEDC>.Some(ok.Item) : null;
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(edc);
            }
        }
    }
}
