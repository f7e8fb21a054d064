using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>Why an alert was removed: "OK", "NOT_FIXED" or "FAIL".</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class AlertRemovedHint
    {
        public static class Tags
        {
            public const int Ok = 0;
            public const int NotFixed = 1;
            public const int Fail = 2;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly AlertRemovedHint _unique_Ok = new _Ok();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly AlertRemovedHint _unique_NotFixed = new _NotFixed();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly AlertRemovedHint _unique_Fail = new _Fail();

        [DebuggerNonUserCode]
        internal AlertRemovedHint()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static AlertRemovedHint Ok => _unique_Ok;

        public bool IsOk => this.Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static AlertRemovedHint NotFixed => _unique_NotFixed;

        public bool IsNotFixed => this.Tag == 1;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static AlertRemovedHint Fail => _unique_Fail;

        public bool IsFail => this.Tag == 2;

        [Serializable]
        internal sealed class _Ok : AlertRemovedHint
        {
            public override int Tag => 0;
        }

        [Serializable]
        internal sealed class _NotFixed : AlertRemovedHint
        {
            public override int Tag => 1;
        }

        [Serializable]
        internal sealed class _Fail : AlertRemovedHint
        {
            public override int Tag => 2;
        }

        public override bool Equals(object obj) => obj is AlertRemovedHint other && other.Tag == this.Tag;

        public bool Equals(object obj, System.Collections.IEqualityComparer comp) => this.Equals(obj);

        public override int GetHashCode() => this.Tag;

        public override string ToString() => Elvera.Batteries.Union.UnionExt.toString(this);

        public static JsonReader<AlertRemovedHint> jsonReader => JsonReader<AlertRemovedHint>.NewJsonReader(new AlertJson.JsonReaderFactories.AlertRemovedHintFromJson());
    }
}
