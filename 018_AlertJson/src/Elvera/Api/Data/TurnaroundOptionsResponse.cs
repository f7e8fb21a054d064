using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>The turnaround options for a word count.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class TurnaroundOptionsResponse
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int _wordsCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _priceOfferId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TurnaroundOptionsList _options;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TurnaroundOptionsList _clarityOptions;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal UserInputs _userInputs;

        public TurnaroundOptionsResponse(int wordsCount, string priceOfferId, TurnaroundOptionsList options, TurnaroundOptionsList clarityOptions, UserInputs userInputs)
        {
            this._wordsCount = wordsCount;
            this._priceOfferId = priceOfferId;
            this._options = options;
            this._clarityOptions = clarityOptions;
            this._userInputs = userInputs;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public int WordsCount => this._wordsCount;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string PriceOfferId => this._priceOfferId;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public TurnaroundOptionsList Options => this._options;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public TurnaroundOptionsList ClarityOptions => this._clarityOptions;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public UserInputs UserInputs => this._userInputs;

        public static JsonReader<TurnaroundOptionsResponse> jsonReader =>
            AutoOpens.readJson.Bind(AlertJson.JsonReaderFactories.turnaroundResponseFieldsReader, new AlertJson.JsonReaderFactories.TurnaroundOptionsResponseReader());
    }
}
