using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Interfaces
{
    /// <summary>The error that made an auth session bad.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class AuthSessionError
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Tuple<string, JsonValue> item;

        internal AuthSessionError(Tuple<string, JsonValue> item)
        {
            this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static AuthSessionError NewAuthSessionError(Tuple<string, JsonValue> item) => new AuthSessionError(item);

        public int Tag => 0;

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public Tuple<string, JsonValue> Item => this.item;
    }
}
