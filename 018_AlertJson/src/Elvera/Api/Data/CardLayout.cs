using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>How the alert card is laid out: its group, its outcome, and the category that muting it mutes.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class CardLayout
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _group;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _outcome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _muteCategory;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _muteCategoryDescription;

        public CardLayout(string group, string outcome, string muteCategory, string muteCategoryDescription)
        {
            this._group = group;
            this._outcome = outcome;
            this._muteCategory = muteCategory;
            this._muteCategoryDescription = muteCategoryDescription;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string group => this._group;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string outcome => this._outcome;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string muteCategory => this._muteCategory;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public string muteCategoryDescription => this._muteCategoryDescription;

        /// <summary>Reads "group", then "outcome" and the mute category fields.</summary>
        public static JsonReader<CardLayout> jsonReader =>
            AutoOpens.readJson.Bind(JsonR.@field("group", JsonR.@string), new AlertJson.JsonReaderFactories.OutcomeCardLayoutReader());
    }
}
