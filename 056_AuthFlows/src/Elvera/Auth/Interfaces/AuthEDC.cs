using System;
using System.Diagnostics;
using Elvera.Json;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.Interfaces
{
    /// <summary>
    /// The managed-mode (single sign-on) facts about this device's organization: whether the client
    /// complies with its policy, its SSO sign-in URL and its name.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class AuthEDC
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly bool compliant;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<string> ssoUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<string> institutionName;

        public AuthEDC(bool compliant, FSharpOption<string> ssoUrl, FSharpOption<string> institutionName)
        {
            this.compliant = compliant;
            this.ssoUrl = ssoUrl;
            this.institutionName = institutionName;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public bool Compliant => this.compliant;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<string> SsoUrl => this.ssoUrl;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<string> InstitutionName => this.institutionName;

        /// <summary>"compliant" is required; the URL and name may be missing or null.</summary>
        public static JsonReader<AuthEDC> jsonReader =>
            JsonReader.apply(
                JsonReader.apply(
                    JsonReader.map(
                        FSharpFunc<bool, FSharpFunc<FSharpOption<string>, FSharpFunc<FSharpOption<string>, AuthEDC>>>.FromConverter(compliant =>
                            FSharpFunc<FSharpOption<string>, FSharpFunc<FSharpOption<string>, AuthEDC>>.FromConverter(ssoUrl =>
                                FSharpFunc<FSharpOption<string>, AuthEDC>.FromConverter(name => new AuthEDC(compliant, ssoUrl, name)))),
                        JsonR.field("compliant", JsonR.Weak.@bool)),
                    JsonR.optOptionField("ssoUrl", JsonR.@string)),
                JsonR.optOptionField("institutionName", JsonR.@string));
    }
}
