using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>The "extra_properties" of an alert.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class AlertExtraProperties
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _url;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int _priority;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _source_title;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _source_url;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _show_title;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _did_you_mean;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _free_premium;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int _percent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<double> _progress;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _progressMessage;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _reference_apa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _reference_chicago;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _reference_mla;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<bool> _add_to_dict;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<string> _voxCompanyName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<string> _voxLogoUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _emogenie;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<bool> _full_sentence_rewrite;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _enhancement;

        public AlertExtraProperties(string url, int priority, string source_title, string source_url, bool show_title, bool did_you_mean, bool free_premium, int percent, FSharpOption<double> progress, string progressMessage, string reference_apa, string reference_chicago, string reference_mla, FSharpOption<bool> add_to_dict, FSharpOption<string> voxCompanyName, FSharpOption<string> voxLogoUrl, bool emogenie, FSharpOption<bool> full_sentence_rewrite, bool enhancement)
        {
            this._url = url;
            this._priority = priority;
            this._source_title = source_title;
            this._source_url = source_url;
            this._show_title = show_title;
            this._did_you_mean = did_you_mean;
            this._free_premium = free_premium;
            this._percent = percent;
            this._progress = progress;
            this._progressMessage = progressMessage;
            this._reference_apa = reference_apa;
            this._reference_chicago = reference_chicago;
            this._reference_mla = reference_mla;
            this._add_to_dict = add_to_dict;
            this._voxCompanyName = voxCompanyName;
            this._voxLogoUrl = voxLogoUrl;
            this._emogenie = emogenie;
            this._full_sentence_rewrite = full_sentence_rewrite;
            this._enhancement = enhancement;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string url => this._url;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public int priority => this._priority;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string source_title => this._source_title;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public string source_url => this._source_url;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public bool show_title => this._show_title;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public bool did_you_mean => this._did_you_mean;

        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public bool free_premium => this._free_premium;

        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public int percent => this._percent;

        [CompilationMapping(SourceConstructFlags.Field, 8)]
        public FSharpOption<double> progress => this._progress;

        [CompilationMapping(SourceConstructFlags.Field, 9)]
        public string progressMessage => this._progressMessage;

        [CompilationMapping(SourceConstructFlags.Field, 10)]
        public string reference_apa => this._reference_apa;

        [CompilationMapping(SourceConstructFlags.Field, 11)]
        public string reference_chicago => this._reference_chicago;

        [CompilationMapping(SourceConstructFlags.Field, 12)]
        public string reference_mla => this._reference_mla;

        [CompilationMapping(SourceConstructFlags.Field, 13)]
        public FSharpOption<bool> add_to_dict => this._add_to_dict;

        [CompilationMapping(SourceConstructFlags.Field, 14)]
        public FSharpOption<string> voxCompanyName => this._voxCompanyName;

        [CompilationMapping(SourceConstructFlags.Field, 15)]
        public FSharpOption<string> voxLogoUrl => this._voxLogoUrl;

        [CompilationMapping(SourceConstructFlags.Field, 16)]
        public bool emogenie => this._emogenie;

        [CompilationMapping(SourceConstructFlags.Field, 17)]
        public FSharpOption<bool> full_sentence_rewrite => this._full_sentence_rewrite;

        [CompilationMapping(SourceConstructFlags.Field, 18)]
        public bool enhancement => this._enhancement;

        /// <summary>The properties of an alert that has no "extra_properties".</summary>
        public static AlertExtraProperties empty =>
            new AlertExtraProperties(null, 0, null, null, false, false, false, 0, null, null, null, null, null, null, null, null, false, null, false);

        public static JsonReader<AlertExtraProperties> jsonReader =>
            AutoOpens.readJson.Bind(AlertJson.JsonReaderFactories.extraPropertiesHeadReader, new AlertJson.JsonReaderFactories.AlertExtraPropertiesReader());
    }
}
