using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Auth.Data;
using Elvera.Auth.Interfaces;
using Elvera.Api.Data;

namespace Elvera.Api.Interfaces
{
    /// <summary>The sign-in status of the auth session: logged in with the user, their experiments and subscription, or the error.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class AuthStatus
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AuthStatusInternal<Tuple<AuthDetails, AuthUserData, DapiUserData, SubscriptionUserData>> item;

        internal AuthStatus(AuthStatusInternal<Tuple<AuthDetails, AuthUserData, DapiUserData, SubscriptionUserData>> item)
        {
            this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static AuthStatus NewAuthStatus(AuthStatusInternal<Tuple<AuthDetails, AuthUserData, DapiUserData, SubscriptionUserData>> item) => new AuthStatus(item);

        public int Tag => 0;

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public AuthStatusInternal<Tuple<AuthDetails, AuthUserData, DapiUserData, SubscriptionUserData>> Item => this.item;
    }
}
