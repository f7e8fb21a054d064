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
        internal string add;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool ade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double adf;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double adg;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TurnaroundOptionType adh;

        public TurnaroundOption(string label, bool isAvailable, double price, double pricePerWord, TurnaroundOptionType type)
        {
            this.add = label;
            this.ade = isAvailable;
            this.adf = price;
            this.adg = pricePerWord;
            this.adh = type;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string Label => this.add;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public bool IsAvailable => this.ade;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public double Price => this.adf;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public double PricePerWord => this.adg;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public TurnaroundOptionType Type => this.adh;

        public static JsonReader<TurnaroundOption> jsonReader =>
            AutoOpens.readJson.Bind(AlertJson.JsonReaderFactories.turnaroundOptionFieldsReader, new AlertJson.JsonReaderFactories.TurnaroundOptionReader());
    }
}
