using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>The proofreading job that was made, or why none was.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class ProofitCreateJob
    {
        public static class Tags
        {
            public const int Success = 0;
            public const int ProofitError = 1;
            public const int PaymentError = 2;
            public const int Duplicate = 3;
            public const int EmptyDocument = 4;
            public const int ComplexInternalStructure = 5;
            public const int WordCountDiscrepancy = 6;
            public const int FileIsTooLarge = 7;
            public const int DoxTooManyAttempts = 8;
            public const int GenericError = 9;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ProofitCreateJob _unique_PaymentError = new _PaymentError();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ProofitCreateJob _unique_Duplicate = new _Duplicate();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ProofitCreateJob _unique_EmptyDocument = new _EmptyDocument();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ProofitCreateJob _unique_ComplexInternalStructure = new _ComplexInternalStructure();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ProofitCreateJob _unique_WordCountDiscrepancy = new _WordCountDiscrepancy();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ProofitCreateJob _unique_FileIsTooLarge = new _FileIsTooLarge();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ProofitCreateJob _unique_DoxTooManyAttempts = new _DoxTooManyAttempts();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ProofitCreateJob _unique_GenericError = new _GenericError();

        [DebuggerNonUserCode]
        internal ProofitCreateJob()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static ProofitCreateJob NewSuccess(ProofitCreateJobSuccess item) => new Success(item);

        public bool IsSuccess => this is Success;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static ProofitCreateJob NewProofitError(string item) => new ProofitError(item);

        public bool IsProofitError => this is ProofitError;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static ProofitCreateJob PaymentError => _unique_PaymentError;

        public bool IsPaymentError => this.Tag == 2;

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static ProofitCreateJob Duplicate => _unique_Duplicate;

        public bool IsDuplicate => this.Tag == 3;

        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static ProofitCreateJob EmptyDocument => _unique_EmptyDocument;

        public bool IsEmptyDocument => this.Tag == 4;

        [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
        public static ProofitCreateJob ComplexInternalStructure => _unique_ComplexInternalStructure;

        public bool IsComplexInternalStructure => this.Tag == 5;

        [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
        public static ProofitCreateJob WordCountDiscrepancy => _unique_WordCountDiscrepancy;

        public bool IsWordCountDiscrepancy => this.Tag == 6;

        [CompilationMapping(SourceConstructFlags.UnionCase, 7)]
        public static ProofitCreateJob FileIsTooLarge => _unique_FileIsTooLarge;

        public bool IsFileIsTooLarge => this.Tag == 7;

        [CompilationMapping(SourceConstructFlags.UnionCase, 8)]
        public static ProofitCreateJob DoxTooManyAttempts => _unique_DoxTooManyAttempts;

        public bool IsDoxTooManyAttempts => this.Tag == 8;

        [CompilationMapping(SourceConstructFlags.UnionCase, 9)]
        public static ProofitCreateJob GenericError => _unique_GenericError;

        public bool IsGenericError => this.Tag == 9;

        [Serializable]
        public sealed class Success : ProofitCreateJob
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly ProofitCreateJobSuccess item;

            internal Success(ProofitCreateJobSuccess item)
            {
                this.item = item;
            }

            public override int Tag => 0;

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public ProofitCreateJobSuccess Item => this.item;
        }

        [Serializable]
        public sealed class ProofitError : ProofitCreateJob
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string item;

            internal ProofitError(string item)
            {
                this.item = item;
            }

            public override int Tag => 1;

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public string Item => this.item;
        }

        [Serializable]
        internal sealed class _PaymentError : ProofitCreateJob
        {
            public override int Tag => 2;
        }

        [Serializable]
        internal sealed class _Duplicate : ProofitCreateJob
        {
            public override int Tag => 3;
        }

        [Serializable]
        internal sealed class _EmptyDocument : ProofitCreateJob
        {
            public override int Tag => 4;
        }

        [Serializable]
        internal sealed class _ComplexInternalStructure : ProofitCreateJob
        {
            public override int Tag => 5;
        }

        [Serializable]
        internal sealed class _WordCountDiscrepancy : ProofitCreateJob
        {
            public override int Tag => 6;
        }

        [Serializable]
        internal sealed class _FileIsTooLarge : ProofitCreateJob
        {
            public override int Tag => 7;
        }

        [Serializable]
        internal sealed class _DoxTooManyAttempts : ProofitCreateJob
        {
            public override int Tag => 8;
        }

        [Serializable]
        internal sealed class _GenericError : ProofitCreateJob
        {
            public override int Tag => 9;
        }

        /// <summary>Reads "status" and, for a job that was made ("new" or "building"), its "estimatedDate" and "dueDate".</summary>
        public static JsonReader<ProofitCreateJob> jsonReader =>
            AutoOpens.readJson.Bind(AlertJson.JsonReaderFactories.createJobFieldsReader, new AlertJson.JsonReaderFactories.ProofitCreateJobReader());
    }
}
