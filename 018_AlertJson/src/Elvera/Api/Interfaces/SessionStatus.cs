using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Interfaces
{
    /// <summary>Where a session stands: not started, starting (with the error of the last failed try), or active with its state.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class SessionStatus<T>
    {
        public static class Tags
        {
            public const int Inactive = 0;
            public const int Requesting = 1;
            public const int Active = 2;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly SessionStatus<T> _unique_Inactive = new _Inactive();

        [DebuggerNonUserCode]
        internal SessionStatus()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static SessionStatus<T> Inactive => _unique_Inactive;

        public bool IsInactive => this.Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static SessionStatus<T> NewRequesting(FSharpOption<Exception> item) => new Requesting(item);

        public bool IsRequesting => this is Requesting;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static SessionStatus<T> NewActive(T item) => new Active(item);

        public bool IsActive => this is Active;

        /// <summary>The active session's state; the default value while the session is not active.</summary>
        public T Session => this is Active active ? active.Item : default(T);

        [Serializable]
        internal sealed class _Inactive : SessionStatus<T>
        {
            public override int Tag => 0;
        }

        [Serializable]
        public sealed class Requesting : SessionStatus<T>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly FSharpOption<Exception> item;

            internal Requesting(FSharpOption<Exception> item)
            {
                this.item = item;
            }

            public override int Tag => 1;

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public FSharpOption<Exception> Item => this.item;
        }

        [Serializable]
        public sealed class Active : SessionStatus<T>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly T item;

            internal Active(T item)
            {
                this.item = item;
            }

            public override int Tag => 2;

            [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
            public T Item => this.item;
        }
    }
}
