using Microsoft.FSharp.Core;
using System;
using System.Diagnostics;

namespace Elvera.Json
{
    /// <summary>
    /// Why a JSON reader failed: a value of the wrong kind, a message, a missing field, or no detail.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class JsonError : IEquatable<JsonError>
    {
        public static class Tags
        {
            public const int UnexpectedValue = 0;
            public const int ErrorWithMessage = 1;
            public const int NoSuchField = 2;
            public const int GenericError = 3;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly JsonError _unique_GenericError = new _GenericError();

        [DebuggerNonUserCode]
        internal JsonError(int tag)
        {
            this._tag = tag;
        }

        public int Tag => this._tag;

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static JsonError NewUnexpectedValue(string item1, JsonValue item2) => new UnexpectedValue(item1, item2);

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static JsonError NewErrorWithMessage(string item) => new ErrorWithMessage(item);

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static JsonError NewNoSuchField(string item1, JsonObject item2) => new NoSuchField(item1, item2);

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static JsonError GenericError => _unique_GenericError;

        [Serializable]
        public sealed class UnexpectedValue : JsonError
        {
            internal readonly string item1;
            internal readonly JsonValue item2;
            internal UnexpectedValue(string item1, JsonValue item2) : base(0) { this.item1 = item1; this.item2 = item2; }
            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public string Item1 => this.item1;
            [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
            public JsonValue Item2 => this.item2;
        }

        [Serializable]
        public sealed class ErrorWithMessage : JsonError
        {
            internal readonly string item;
            internal ErrorWithMessage(string item) : base(1) { this.item = item; }
            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public string Item => this.item;
        }

        [Serializable]
        public sealed class NoSuchField : JsonError
        {
            internal readonly string item1;
            internal readonly JsonObject item2;
            internal NoSuchField(string item1, JsonObject item2) : base(2) { this.item1 = item1; this.item2 = item2; }
            [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
            public string Item1 => this.item1;
            [CompilationMapping(SourceConstructFlags.Field, 2, 1)]
            public JsonObject Item2 => this.item2;
        }

        [Serializable]
        internal sealed class _GenericError : JsonError
        {
            internal _GenericError() : base(3) { }
        }

        public bool Equals(JsonError obj)
        {
            if (obj == null || obj._tag != this._tag)
                return false;
            switch (this._tag)
            {
                case 0:
                    UnexpectedValue x = (UnexpectedValue)this, y = (UnexpectedValue)obj;
                    return string.Equals(x.item1, y.item1) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(x.item2, y.item2);
                case 1:
                    return string.Equals(((ErrorWithMessage)this).item, ((ErrorWithMessage)obj).item);
                case 2:
                    NoSuchField a = (NoSuchField)this, b = (NoSuchField)obj;
                    return string.Equals(a.item1, b.item1) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(a.item2, b.item2);
                default:
                    return true;
            }
        }

        public override bool Equals(object obj) => this.Equals(obj as JsonError);

        public override int GetHashCode() => this._tag;

        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<JsonError, string>, Unit, string, string, JsonError>("%+A")).Invoke(this);
        }

        /// <summary>
        /// An exception whose message is the error printed with "%A".
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Value)]
        public static FSharpFunc<JsonError, Exception> toException => FSharpFunc<JsonError, Exception>.FromConverter(
            e => new Exception(ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<JsonError, string>, Unit, string, string, JsonError>("%A")).Invoke(e)));
    }
}
