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
        internal string yr;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int ys;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string yt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string yu;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool yv;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool yw;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool yx;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int yy;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<double> yz;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string za;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string zb;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string zc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string zd;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<bool> ze;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<string> zf;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<string> zg;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool zh;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<bool> zi;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool zj;

        public AlertExtraProperties(string url, int priority, string source_title, string source_url, bool show_title, bool did_you_mean, bool free_premium, int percent, FSharpOption<double> progress, string progressMessage, string reference_apa, string reference_chicago, string reference_mla, FSharpOption<bool> add_to_dict, FSharpOption<string> voxCompanyName, FSharpOption<string> voxLogoUrl, bool emogenie, FSharpOption<bool> full_sentence_rewrite, bool enhancement)
        {
            this.yr = url;
            this.ys = priority;
            this.yt = source_title;
            this.yu = source_url;
            this.yv = show_title;
            this.yw = did_you_mean;
            this.yx = free_premium;
            this.yy = percent;
            this.yz = progress;
            this.za = progressMessage;
            this.zb = reference_apa;
            this.zc = reference_chicago;
            this.zd = reference_mla;
            this.ze = add_to_dict;
            this.zf = voxCompanyName;
            this.zg = voxLogoUrl;
            this.zh = emogenie;
            this.zi = full_sentence_rewrite;
            this.zj = enhancement;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string url => this.yr;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public int priority => this.ys;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string source_title => this.yt;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public string source_url => this.yu;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public bool show_title => this.yv;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public bool did_you_mean => this.yw;

        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public bool free_premium => this.yx;

        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public int percent => this.yy;

        [CompilationMapping(SourceConstructFlags.Field, 8)]
        public FSharpOption<double> progress => this.yz;

        [CompilationMapping(SourceConstructFlags.Field, 9)]
        public string progressMessage => this.za;

        [CompilationMapping(SourceConstructFlags.Field, 10)]
        public string reference_apa => this.zb;

        [CompilationMapping(SourceConstructFlags.Field, 11)]
        public string reference_chicago => this.zc;

        [CompilationMapping(SourceConstructFlags.Field, 12)]
        public string reference_mla => this.zd;

        [CompilationMapping(SourceConstructFlags.Field, 13)]
        public FSharpOption<bool> add_to_dict => this.ze;

        [CompilationMapping(SourceConstructFlags.Field, 14)]
        public FSharpOption<string> voxCompanyName => this.zf;

        [CompilationMapping(SourceConstructFlags.Field, 15)]
        public FSharpOption<string> voxLogoUrl => this.zg;

        [CompilationMapping(SourceConstructFlags.Field, 16)]
        public bool emogenie => this.zh;

        [CompilationMapping(SourceConstructFlags.Field, 17)]
        public FSharpOption<bool> full_sentence_rewrite => this.zi;

        [CompilationMapping(SourceConstructFlags.Field, 18)]
        public bool enhancement => this.zj;

        /// <summary>The properties of an alert that has no "extra_properties".</summary>
        public static AlertExtraProperties empty =>
            new AlertExtraProperties(null, 0, null, null, false, false, false, 0, null, null, null, null, null, null, null, null, false, null, false);

        public static JsonReader<AlertExtraProperties> jsonReader =>
            AutoOpens.readJson.Bind(AlertJson.JsonReaderFactories.extraPropertiesHeadReader, new AlertJson.JsonReaderFactories.AlertExtraPropertiesReader());
    }
}
