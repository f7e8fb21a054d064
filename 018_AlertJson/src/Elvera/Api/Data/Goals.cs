using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>The goals the user sets for a document.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Goals
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Audience _audience;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Formality _formality;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Domain _domain;

        public Goals(Audience audience, Formality formality, Domain domain)
        {
            this._audience = audience;
            this._formality = formality;
            this._domain = domain;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Audience Audience => this._audience;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public Formality Formality => this._formality;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public Domain Domain => this._domain;

        /// <summary>A record: equal when its three goals are.</summary>
        public override bool Equals(object obj) =>
            obj is Goals other && Equals(this._audience, other._audience) && Equals(this._formality, other._formality) && Equals(this._domain, other._domain);

        public override int GetHashCode() =>
            ((this._audience?.GetHashCode() ?? 0) * 31 + (this._formality?.GetHashCode() ?? 0)) * 31 + (this._domain?.GetHashCode() ?? 0);
    }
}
