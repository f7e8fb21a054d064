using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Interfaces
{
    /// <summary>The result of work run in a session: its value, or the error that shows the session is bad.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class SessionResult<T, E>
    {
        public static class Tags
        {
            public const int SessionOk = 0;
            public const int BadSession = 1;
        }

        [DebuggerNonUserCode]
        internal SessionResult()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static SessionResult<T, E> NewSessionOk(T item) => new SessionOk(item);

        public bool IsSessionOk => this is SessionOk;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static SessionResult<T, E> NewBadSession(E item) => new BadSession(item);

        public bool IsBadSession => this is BadSession;

        [Serializable]
        public sealed class SessionOk : SessionResult<T, E>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly T item;

            internal SessionOk(T item)
            {
                this.item = item;
            }

            public override int Tag => 0;

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public T Item => this.item;
        }

        [Serializable]
        public sealed class BadSession : SessionResult<T, E>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly E item;

            internal BadSession(E item)
            {
                this.item = item;
            }

            public override int Tag => 1;

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public E Item => this.item;
        }
    }
}
