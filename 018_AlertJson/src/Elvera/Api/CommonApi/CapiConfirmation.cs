using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.CommonApi
{
    /// <summary>How a call on the checking socket ended: its reply, an error message, or the socket closing first.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class CapiConfirmation
    {
        public static class Tags
        {
            public const int Confirmed = 0;
            public const int ConfirmationError = 1;
            public const int ConnectionBreak = 2;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly CapiConfirmation _unique_ConnectionBreak = new _ConnectionBreak();

        [DebuggerNonUserCode]
        internal CapiConfirmation()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static CapiConfirmation NewConfirmed(JsonValue item) => new Confirmed(item);

        public bool IsConfirmed => this is Confirmed;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static CapiConfirmation NewConfirmationError(Tuple<string, JsonValue> item) => new ConfirmationError(item);

        public bool IsConfirmationError => this is ConfirmationError;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static CapiConfirmation ConnectionBreak => _unique_ConnectionBreak;

        public bool IsConnectionBreak => this.Tag == 2;

        [Serializable]
        public sealed class Confirmed : CapiConfirmation
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly JsonValue item;

            internal Confirmed(JsonValue item)
            {
                this.item = item;
            }

            public override int Tag => 0;

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public JsonValue Item => this.item;
        }

        [Serializable]
        public sealed class ConfirmationError : CapiConfirmation
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Tuple<string, JsonValue> item;

            internal ConfirmationError(Tuple<string, JsonValue> item)
            {
                this.item = item;
            }

            public override int Tag => 1;

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public Tuple<string, JsonValue> Item => this.item;
        }

        [Serializable]
        internal sealed class _ConnectionBreak : CapiConfirmation
        {
            public override int Tag => 2;
        }
    }
}
