using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>One turnaround a proofreader offers, and its price.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class TurnaroundOption
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _label;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _isAvailable;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double _price;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double _pricePerWord;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TurnaroundOptionType _type;

        public TurnaroundOption(string label, bool isAvailable, double price, double pricePerWord, TurnaroundOptionType type)
        {
            this._label = label;
            this._isAvailable = isAvailable;
            this._price = price;
            this._pricePerWord = pricePerWord;
            this._type = type;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string Label => this._label;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public bool IsAvailable => this._isAvailable;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public double Price => this._price;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public double PricePerWord => this._pricePerWord;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public TurnaroundOptionType Type => this._type;

        public static JsonReader<TurnaroundOption> jsonReader =>
            AutoOpens.readJson.Bind(AlertJson.JsonReaderFactories.turnaroundOptionFieldsReader, new AlertJson.JsonReaderFactories.TurnaroundOptionReader());
    }
}
