using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>The turnaround options, or why there are none.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class ProofitTurnaroundOptions
    {
        public static class Tags
        {
            public const int Success = 0;
            public const int DoxTooManyAttempts = 1;
            public const int GenericError = 2;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ProofitTurnaroundOptions _unique_DoxTooManyAttempts = new _DoxTooManyAttempts();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ProofitTurnaroundOptions _unique_GenericError = new _GenericError();

        [DebuggerNonUserCode]
        internal ProofitTurnaroundOptions()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static ProofitTurnaroundOptions NewSuccess(TurnaroundOptionsResponse item) => new Success(item);

        public bool IsSuccess => this is Success;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static ProofitTurnaroundOptions DoxTooManyAttempts => _unique_DoxTooManyAttempts;

        public bool IsDoxTooManyAttempts => this.Tag == 1;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static ProofitTurnaroundOptions GenericError => _unique_GenericError;

        public bool IsGenericError => this.Tag == 2;

        [Serializable]
        public sealed class Success : ProofitTurnaroundOptions
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly TurnaroundOptionsResponse item;

            internal Success(TurnaroundOptionsResponse item)
            {
                this.item = item;
            }

            public override int Tag => 0;

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public TurnaroundOptionsResponse Item => this.item;
        }

        [Serializable]
        internal sealed class _DoxTooManyAttempts : ProofitTurnaroundOptions
        {
            public override int Tag => 1;
        }

        [Serializable]
        internal sealed class _GenericError : ProofitTurnaroundOptions
        {
            public override int Tag => 2;
        }
    }
}
