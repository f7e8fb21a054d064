using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>One change of the text: the text inserted or deleted at a position.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class CapiTextTransformAction
    {
        public static class Tags
        {
            public const int Insert = 0;
            public const int Delete = 1;
        }

        [DebuggerNonUserCode]
        internal CapiTextTransformAction()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static CapiTextTransformAction NewInsert(int position, string text) => new Insert(position, text);

        public bool IsInsert => this is Insert;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static CapiTextTransformAction NewDelete(int position, string text) => new Delete(position, text);

        public bool IsDelete => this is Delete;

        [Serializable]
        public sealed class Insert : CapiTextTransformAction
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly int _position;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _text;

            internal Insert(int position, string text)
            {
                this._position = position;
                this._text = text;
            }

            public override int Tag => 0;

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public int position => this._position;

            [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
            public string text => this._text;
        }

        [Serializable]
        public sealed class Delete : CapiTextTransformAction
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly int _position;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _text;

            internal Delete(int position, string text)
            {
                this._position = position;
                this._text = text;
            }

            public override int Tag => 1;

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public int position => this._position;

            [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
            public string text => this._text;
        }
    }
}
