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
            public const int ProofitCreateJobSuccess = 0;
            public const int ProofitError = 1;
            public const int FileIsTooLarge = 2;
            public const int DoxTooManyAttempts = 3;
            public const int GenericError = 4;
        }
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
        public static ProofitCreateJob NewProofitCreateJobSuccess(DateTime created, DateTime due) => new ProofitCreateJobSuccess(created, due);

        public bool IsProofitCreateJobSuccess => this is ProofitCreateJobSuccess;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static ProofitCreateJob NewProofitError(string item) => new ProofitError(item);

        public bool IsProofitError => this is ProofitError;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static ProofitCreateJob FileIsTooLarge => _unique_FileIsTooLarge;

        public bool IsFileIsTooLarge => this.Tag == 2;

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static ProofitCreateJob DoxTooManyAttempts => _unique_DoxTooManyAttempts;

        public bool IsDoxTooManyAttempts => this.Tag == 3;

        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static ProofitCreateJob GenericError => _unique_GenericError;

        public bool IsGenericError => this.Tag == 4;

        [Serializable]
        public sealed class ProofitCreateJobSuccess : ProofitCreateJob
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly DateTime item1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly DateTime item2;

            internal ProofitCreateJobSuccess(DateTime created, DateTime due)
            {
                this.item1 = created;
                this.item2 = due;
            }

            public override int Tag => 0;

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public DateTime Created => this.item1;

            [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
            public DateTime Due => this.item2;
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
        internal sealed class _FileIsTooLarge : ProofitCreateJob
        {
            public override int Tag => 2;
        }

        [Serializable]
        internal sealed class _DoxTooManyAttempts : ProofitCreateJob
        {
            public override int Tag => 3;
        }

        [Serializable]
        internal sealed class _GenericError : ProofitCreateJob
        {
            public override int Tag => 4;
        }

        /// <summary>Reads "status" and, for a job that was made, its "created" and "due" dates.</summary>
        public static JsonReader<ProofitCreateJob> jsonReader =>
            AutoOpens.readJson.Bind(AlertJson.JsonReaderFactories.createJobFieldsReader, new AlertJson.JsonReaderFactories.ProofitCreateJobReader());
    }
}
