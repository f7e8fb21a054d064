using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>A multi-range alert: its context range, its highlights and the alternatives for the context.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class TransformJson
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<TransformJsonAlternative[]> _alternatives;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TransformJsonRange _context;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TransformJsonHighlightRange[] _highlights;

        public TransformJson(FSharpOption<TransformJsonAlternative[]> alternatives, TransformJsonRange context, TransformJsonHighlightRange[] highlights)
        {
            this._alternatives = alternatives;
            this._context = context;
            this._highlights = highlights;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpOption<TransformJsonAlternative[]> alternatives => this._alternatives;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public TransformJsonRange context => this._context;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public TransformJsonHighlightRange[] highlights => this._highlights;

        public static JsonReader<TransformJson> jsonReader =>
            AutoOpens.readJson.Bind(JsonR.optOptionField("alternatives", JsonR.arrayOf(TransformJsonAlternative.jsonReader)), new AlertJson.JsonReaderFactories.ContextReader());
    }
}
