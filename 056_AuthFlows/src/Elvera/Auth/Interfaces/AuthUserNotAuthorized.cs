using System;
using System.Diagnostics;
using AuthFlows;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.Interfaces
{
    /// <summary>
    /// Why the auth service refused a sign-in, as its "error" field names it; Unknown for anything
    /// else. A union of cases without fields: one shared instance per case.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.SumType)]
    [Serializable]
    public sealed class AuthUserNotAuthorized
    {
        public static class Tags
        {
            public const int FAILURE = 0;
            public const int FB_LOGIN_REQUIRE_EMAIL = 1;
            public const int USE_GOOGLE_LOGIN = 2;
            public const int USE_FB_LOGIN = 3;
            public const int USE_EMAIL_LOGIN = 4;
            public const int NOT_CONFIRMED = 5;
            public const int INSTITUTION_LICENCE_FAILURE = 6;
            public const int Unknown = 7;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        private static readonly AuthUserNotAuthorized _unique_FAILURE = new AuthUserNotAuthorized(Tags.FAILURE);
        private static readonly AuthUserNotAuthorized _unique_FB_LOGIN_REQUIRE_EMAIL = new AuthUserNotAuthorized(Tags.FB_LOGIN_REQUIRE_EMAIL);
        private static readonly AuthUserNotAuthorized _unique_USE_GOOGLE_LOGIN = new AuthUserNotAuthorized(Tags.USE_GOOGLE_LOGIN);
        private static readonly AuthUserNotAuthorized _unique_USE_FB_LOGIN = new AuthUserNotAuthorized(Tags.USE_FB_LOGIN);
        private static readonly AuthUserNotAuthorized _unique_USE_EMAIL_LOGIN = new AuthUserNotAuthorized(Tags.USE_EMAIL_LOGIN);
        private static readonly AuthUserNotAuthorized _unique_NOT_CONFIRMED = new AuthUserNotAuthorized(Tags.NOT_CONFIRMED);
        private static readonly AuthUserNotAuthorized _unique_INSTITUTION_LICENCE_FAILURE = new AuthUserNotAuthorized(Tags.INSTITUTION_LICENCE_FAILURE);
        private static readonly AuthUserNotAuthorized _unique_Unknown = new AuthUserNotAuthorized(Tags.Unknown);

        [DebuggerNonUserCode]
        internal AuthUserNotAuthorized(int tag)
        {
            this._tag = tag;
        }

        public int Tag => this._tag;

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static AuthUserNotAuthorized FAILURE => _unique_FAILURE;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static AuthUserNotAuthorized FB_LOGIN_REQUIRE_EMAIL => _unique_FB_LOGIN_REQUIRE_EMAIL;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static AuthUserNotAuthorized USE_GOOGLE_LOGIN => _unique_USE_GOOGLE_LOGIN;

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static AuthUserNotAuthorized USE_FB_LOGIN => _unique_USE_FB_LOGIN;

        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static AuthUserNotAuthorized USE_EMAIL_LOGIN => _unique_USE_EMAIL_LOGIN;

        [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
        public static AuthUserNotAuthorized NOT_CONFIRMED => _unique_NOT_CONFIRMED;

        [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
        public static AuthUserNotAuthorized INSTITUTION_LICENCE_FAILURE => _unique_INSTITUTION_LICENCE_FAILURE;

        [CompilationMapping(SourceConstructFlags.UnionCase, 7)]
        public static AuthUserNotAuthorized Unknown => _unique_Unknown;

        /// <summary>The case that an "error" string names; Unknown when it names none.</summary>
        public static FSharpFunc<string, AuthUserNotAuthorized> FromString => new AuthDetailsComparers.ParseNotAuthorizedReason();
    }
}
