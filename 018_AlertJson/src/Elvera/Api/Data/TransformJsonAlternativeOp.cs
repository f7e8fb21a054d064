using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>An operation of an alternative: retain or delete a count of characters, or insert a text.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class TransformJsonAlternativeOp
    {
        public static class Tags
        {
            public const int Retain = 0;
            public const int Delete = 1;
            public const int Insert = 2;
        }

        [DebuggerNonUserCode]
        internal TransformJsonAlternativeOp()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static TransformJsonAlternativeOp NewRetain(int retain, FSharpOption<TransformJsonAttributes> attributes) => new Retain(retain, attributes);

        public bool IsRetain => this is Retain;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static TransformJsonAlternativeOp NewDelete(int delete, FSharpOption<TransformJsonAttributes> attributes) => new Delete(delete, attributes);

        public bool IsDelete => this is Delete;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static TransformJsonAlternativeOp NewInsert(string insert, FSharpOption<TransformJsonAttributes> attributes) => new Insert(insert, attributes);

        public bool IsInsert => this is Insert;

        [Serializable]
        public sealed class Retain : TransformJsonAlternativeOp
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly int _retain;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly FSharpOption<TransformJsonAttributes> _attributes;

            internal Retain(int retain, FSharpOption<TransformJsonAttributes> attributes)
            {
                this._retain = retain;
                this._attributes = attributes;
            }

            public override int Tag => 0;

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public int retain => this._retain;

            [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
            public FSharpOption<TransformJsonAttributes> attributes => this._attributes;
        }

        [Serializable]
        public sealed class Delete : TransformJsonAlternativeOp
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly int _delete;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly FSharpOption<TransformJsonAttributes> _attributes;

            internal Delete(int delete, FSharpOption<TransformJsonAttributes> attributes)
            {
                this._delete = delete;
                this._attributes = attributes;
            }

            public override int Tag => 1;

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public int delete => this._delete;

            [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
            public FSharpOption<TransformJsonAttributes> attributes => this._attributes;
        }

        [Serializable]
        public sealed class Insert : TransformJsonAlternativeOp
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _insert;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly FSharpOption<TransformJsonAttributes> _attributes;

            internal Insert(string insert, FSharpOption<TransformJsonAttributes> attributes)
            {
                this._insert = insert;
                this._attributes = attributes;
            }

            public override int Tag => 2;

            [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
            public string insert => this._insert;

            [CompilationMapping(SourceConstructFlags.Field, 2, 1)]
            public FSharpOption<TransformJsonAttributes> attributes => this._attributes;
        }

        public static JsonReader<TransformJsonAlternativeOp> jsonReader =>
            AutoOpens.readJson.Bind(JsonR.optOptionField("attributes", TransformJsonAttributes.jsonReader), new AlertJson.JsonReaderFactories.InsertOptionReader());
    }
}
