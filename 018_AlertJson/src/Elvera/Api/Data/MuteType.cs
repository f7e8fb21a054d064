using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>Whether categories are muted ("MUTE") or unmuted ("UNMUTE").</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class MuteType
    {
        public static class Tags
        {
            public const int Mute = 0;
            public const int Unmute = 1;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly MuteType _unique_Mute = new _Mute();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly MuteType _unique_Unmute = new _Unmute();

        [DebuggerNonUserCode]
        internal MuteType()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static MuteType Mute => _unique_Mute;

        public bool IsMute => this.Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static MuteType Unmute => _unique_Unmute;

        public bool IsUnmute => this.Tag == 1;

        [Serializable]
        internal sealed class _Mute : MuteType
        {
            public override int Tag => 0;
        }

        [Serializable]
        internal sealed class _Unmute : MuteType
        {
            public override int Tag => 1;
        }

        public override bool Equals(object obj) => obj is MuteType other && other.Tag == this.Tag;

        public bool Equals(object obj, System.Collections.IEqualityComparer comp) => this.Equals(obj);

        public override int GetHashCode() => this.Tag;

        public override string ToString() => Elvera.Batteries.Union.UnionExt.toString(this);
    }
}
