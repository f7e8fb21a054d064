using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>An "alert" message: one issue found in the text, with its place, texts, replacements and card.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Alert
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<int> _begin;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<int> _end;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<int> _highlightBegin;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<int> _highlightEnd;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _title;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _explanation;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _details;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _examples;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _category;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _categoryHuman;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _group;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _pid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _pname;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int _sentence_no;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string[] _replacements;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<TransformJson> _transformJson;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<string[]> _labels;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<SubAlert[]> _subAlerts;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string[] _transforms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _todo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _text;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _highlightText;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _auto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AlertExtraProperties _extra_properties;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _next;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _free;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _impact;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _updatable;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CardLayout _cardLayout;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _muted;

        public Alert(FSharpOption<int> begin, FSharpOption<int> end, FSharpOption<int> highlightBegin, FSharpOption<int> highlightEnd, string id, string title, string explanation, string details, string examples, string category, string categoryHuman, string group, string pid, string pname, int sentence_no, string[] replacements, FSharpOption<TransformJson> transformJson, FSharpOption<string[]> labels, FSharpOption<SubAlert[]> subAlerts, string[] transforms, string todo, string text, string highlightText, bool auto, AlertExtraProperties extra_properties, string next, bool free, string impact, bool updatable, CardLayout cardLayout, bool muted)
        {
            this._begin = begin;
            this._end = end;
            this._highlightBegin = highlightBegin;
            this._highlightEnd = highlightEnd;
            this._id = id;
            this._title = title;
            this._explanation = explanation;
            this._details = details;
            this._examples = examples;
            this._category = category;
            this._categoryHuman = categoryHuman;
            this._group = group;
            this._pid = pid;
            this._pname = pname;
            this._sentence_no = sentence_no;
            this._replacements = replacements;
            this._transformJson = transformJson;
            this._labels = labels;
            this._subAlerts = subAlerts;
            this._transforms = transforms;
            this._todo = todo;
            this._text = text;
            this._highlightText = highlightText;
            this._auto = auto;
            this._extra_properties = extra_properties;
            this._next = next;
            this._free = free;
            this._impact = impact;
            this._updatable = updatable;
            this._cardLayout = cardLayout;
            this._muted = muted;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpOption<int> begin => this._begin;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<int> end => this._end;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<int> highlightBegin => this._highlightBegin;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<int> highlightEnd => this._highlightEnd;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public string id => this._id;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public string title => this._title;

        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public string explanation => this._explanation;

        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public string details => this._details;

        [CompilationMapping(SourceConstructFlags.Field, 8)]
        public string examples => this._examples;

        [CompilationMapping(SourceConstructFlags.Field, 9)]
        public string category => this._category;

        [CompilationMapping(SourceConstructFlags.Field, 10)]
        public string categoryHuman => this._categoryHuman;

        [CompilationMapping(SourceConstructFlags.Field, 11)]
        public string group => this._group;

        [CompilationMapping(SourceConstructFlags.Field, 12)]
        public string pid => this._pid;

        [CompilationMapping(SourceConstructFlags.Field, 13)]
        public string pname => this._pname;

        [CompilationMapping(SourceConstructFlags.Field, 14)]
        public int sentence_no => this._sentence_no;

        [CompilationMapping(SourceConstructFlags.Field, 15)]
        public string[] replacements => this._replacements;

        [CompilationMapping(SourceConstructFlags.Field, 16)]
        public FSharpOption<TransformJson> transformJson => this._transformJson;

        [CompilationMapping(SourceConstructFlags.Field, 17)]
        public FSharpOption<string[]> labels => this._labels;

        [CompilationMapping(SourceConstructFlags.Field, 18)]
        public FSharpOption<SubAlert[]> subAlerts => this._subAlerts;

        [CompilationMapping(SourceConstructFlags.Field, 19)]
        public string[] transforms => this._transforms;

        [CompilationMapping(SourceConstructFlags.Field, 20)]
        public string todo => this._todo;

        [CompilationMapping(SourceConstructFlags.Field, 21)]
        public string text => this._text;

        [CompilationMapping(SourceConstructFlags.Field, 22)]
        public string highlightText => this._highlightText;

        [CompilationMapping(SourceConstructFlags.Field, 23)]
        public bool auto => this._auto;

        [CompilationMapping(SourceConstructFlags.Field, 24)]
        public AlertExtraProperties extra_properties => this._extra_properties;

        [CompilationMapping(SourceConstructFlags.Field, 25)]
        public string next => this._next;

        [CompilationMapping(SourceConstructFlags.Field, 26)]
        public bool free => this._free;

        [CompilationMapping(SourceConstructFlags.Field, 27)]
        public string impact => this._impact;

        [CompilationMapping(SourceConstructFlags.Field, 28)]
        public bool updatable => this._updatable;

        [CompilationMapping(SourceConstructFlags.Field, 29)]
        public CardLayout cardLayout => this._cardLayout;

        [CompilationMapping(SourceConstructFlags.Field, 30)]
        public bool muted => this._muted;

        /// <summary>The alert's id as a number, as feedback sends it.</summary>
        public int AlertId => int.Parse(this._id, System.Globalization.CultureInfo.InvariantCulture);

        public int SentenceNo => this._sentence_no;

        /// <summary>Reads the place and the texts of the alert, then the rest of its fields.</summary>
        public static JsonReader<Alert> jsonReader =>
            AutoOpens.readJson.Bind(AlertJson.JsonReaderFactories.alertHeadReader, new AlertJson.JsonReaderFactories.AlertReader());
    }
}
