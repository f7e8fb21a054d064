using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Interfaces
{
    /// <summary>How starting the checking session ended.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class CapiStartResult
    {
        public static class Tags
        {
            public const int Started = 0;
            public const int StartError = 1;
            public const int Disconnected = 2;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly CapiStartResult _unique_Disconnected = new _Disconnected();

        [DebuggerNonUserCode]
        internal CapiStartResult()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static CapiStartResult NewStarted(CapiSessionState item) => new Started(item);

        public bool IsStarted => this is Started;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static CapiStartResult NewStartError(Tuple<Tuple<string, JsonValue>[], JsonValue> item) => new StartError(item);

        public bool IsStartError => this is StartError;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static CapiStartResult Disconnected => _unique_Disconnected;

        public bool IsDisconnected => this.Tag == 2;

        [Serializable]
        public sealed class Started : CapiStartResult
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly CapiSessionState item;

            internal Started(CapiSessionState item)
            {
                this.item = item;
            }

            public override int Tag => 0;

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public CapiSessionState Item => this.item;
        }

        [Serializable]
        public sealed class StartError : CapiStartResult
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Tuple<Tuple<string, JsonValue>[], JsonValue> item;

            internal StartError(Tuple<Tuple<string, JsonValue>[], JsonValue> item)
            {
                this.item = item;
            }

            public override int Tag => 1;

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public Tuple<Tuple<string, JsonValue>[], JsonValue> Item => this.item;
        }

        [Serializable]
        internal sealed class _Disconnected : CapiStartResult
        {
            public override int Tag => 2;
        }
    }
}
