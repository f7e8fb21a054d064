using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>How far a mute reaches: "GLOBAL", "SESSION" or "DOCUMENT".</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class MuteScope
    {
        public static class Tags
        {
            public const int Global = 0;
            public const int Document = 1;
            public const int Session = 2;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly MuteScope _unique_Global = new _Global();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly MuteScope _unique_Document = new _Document();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly MuteScope _unique_Session = new _Session();

        [DebuggerNonUserCode]
        internal MuteScope()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static MuteScope Global => _unique_Global;

        public bool IsGlobal => this.Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static MuteScope Document => _unique_Document;

        public bool IsDocument => this.Tag == 1;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static MuteScope Session => _unique_Session;

        public bool IsSession => this.Tag == 2;

        [Serializable]
        internal sealed class _Global : MuteScope
        {
            public override int Tag => 0;
        }

        [Serializable]
        internal sealed class _Document : MuteScope
        {
            public override int Tag => 1;
        }

        [Serializable]
        internal sealed class _Session : MuteScope
        {
            public override int Tag => 2;
        }

        public override bool Equals(object obj) => obj is MuteScope other && other.Tag == this.Tag;

        public bool Equals(object obj, System.Collections.IEqualityComparer comp) => this.Equals(obj);

        public override int GetHashCode() => this.Tag;

        public override string ToString() => Elvera.Batteries.Union.UnionExt.toString(this);

        public static JsonReader<MuteScope> jsonReader =>
            AutoOpens.readJson.Bind(JsonR.@string, new AlertJson.JsonReaderFactories.MuteScopeReader());
    }
}
