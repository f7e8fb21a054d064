using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>One step of a text diff: the text deleted, kept or inserted.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class TextTransformAction
    {
        public static class Tags
        {
            public const int Delete = 0;
            public const int Equal = 1;
            public const int Insert = 2;
        }

        [DebuggerNonUserCode]
        internal TextTransformAction()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static TextTransformAction NewDelete(string text) => new Delete(text);

        public bool IsDelete => this is Delete;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static TextTransformAction NewEqual(string text) => new Equal(text);

        public bool IsEqual => this is Equal;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static TextTransformAction NewInsert(string text) => new Insert(text);

        public bool IsInsert => this is Insert;

        [Serializable]
        public sealed class Delete : TextTransformAction
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _text;

            internal Delete(string text)
            {
                this._text = text;
            }

            public override int Tag => 0;

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public string text => this._text;
        }

        [Serializable]
        public sealed class Equal : TextTransformAction
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _text;

            internal Equal(string text)
            {
                this._text = text;
            }

            public override int Tag => 1;

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public string text => this._text;
        }

        [Serializable]
        public sealed class Insert : TextTransformAction
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _text;

            internal Insert(string text)
            {
                this._text = text;
            }

            public override int Tag => 2;

            [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
            public string text => this._text;
        }
    }
}
