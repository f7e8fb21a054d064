using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>What a new proofreading job is made of.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class DoxApiCreateJobOptions
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int adz;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string aea;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TurnaroundOptionType aeb;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal System.IO.FileInfo aec;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal UserInputs aed;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool aee;

        public DoxApiCreateJobOptions(int wordsCount, string priceOfferId, TurnaroundOptionType turnaround, System.IO.FileInfo sourceFile, UserInputs userInputs, bool clarity)
        {
            this.adz = wordsCount;
            this.aea = priceOfferId;
            this.aeb = turnaround;
            this.aec = sourceFile;
            this.aed = userInputs;
            this.aee = clarity;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public int WordsCount => this.adz;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string PriceOfferId => this.aea;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public TurnaroundOptionType Turnaround => this.aeb;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public System.IO.FileInfo SourceFile => this.aec;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public UserInputs UserInputs => this.aed;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public bool Clarity => this.aee;
    }
}
