using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>What the writer tells the proofreader about the text.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class UserInputs
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<NativeLanguage> _nativeLanguage;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<Dialect> _dialect;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<QuotationType> _quotationType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<SpaceType> _spaceType;

        public UserInputs(FSharpOption<NativeLanguage> nativeLanguage, FSharpOption<Dialect> dialect, FSharpOption<QuotationType> quotationType, FSharpOption<SpaceType> spaceType)
        {
            this._nativeLanguage = nativeLanguage;
            this._dialect = dialect;
            this._quotationType = quotationType;
            this._spaceType = spaceType;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpOption<NativeLanguage> NativeLanguage => this._nativeLanguage;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<Dialect> Dialect => this._dialect;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<QuotationType> QuotationType => this._quotationType;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<SpaceType> SpaceType => this._spaceType;

        public static JsonReader<UserInputs> jsonReader =>
            AutoOpens.readJson.Bind(AlertJson.JsonReaderFactories.userInputsFieldsReader, new AlertJson.JsonReaderFactories.UserInputsReader());

        /// <summary>The inputs as the job form sends them: each set one by its case name.</summary>
        public JsonValue toJsonValue() => AlertJson.JsonReaderFactories.userInputsToJson(this);
    }
}
