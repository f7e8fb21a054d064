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
        internal int _wordsCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _priceOfferId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TurnaroundOptionType _turnaround;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal System.IO.FileInfo _sourceFile;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal UserInputs _userInputs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _clarity;

        public DoxApiCreateJobOptions(int wordsCount, string priceOfferId, TurnaroundOptionType turnaround, System.IO.FileInfo sourceFile, UserInputs userInputs, bool clarity)
        {
            this._wordsCount = wordsCount;
            this._priceOfferId = priceOfferId;
            this._turnaround = turnaround;
            this._sourceFile = sourceFile;
            this._userInputs = userInputs;
            this._clarity = clarity;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public int WordsCount => this._wordsCount;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string PriceOfferId => this._priceOfferId;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public TurnaroundOptionType Turnaround => this._turnaround;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public System.IO.FileInfo SourceFile => this._sourceFile;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public UserInputs UserInputs => this._userInputs;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public bool Clarity => this._clarity;
    }
}
