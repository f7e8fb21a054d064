using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Elvera.Http
{
    /// <summary>
    /// How a request's body is made: none, bytes made on demand, or a writer onto the request stream
    /// (multipart uploads).
    /// </summary>
    [CompilationMapping(SourceConstructFlags.SumType)]
    [Serializable]
    public abstract class CreateBodyType
    {
        [DebuggerNonUserCode]
        internal CreateBodyType()
        {
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static CreateBodyType NoBody { get; } = new _NoBody();

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static CreateBodyType NewCreateBodyArray(FSharpFunc<Unit, byte[]> item)
        {
            return new CreateBodyArray(item);
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static CreateBodyType NewCreateBodyStream(FSharpFunc<Stream, FSharpAsync<Unit>> item)
        {
            return new CreateBodyStream(item);
        }

        [Serializable]
        [SpecialName]
        internal sealed class _NoBody : CreateBodyType
        {
        }

        [Serializable]
        [SpecialName]
        public sealed class CreateBodyArray : CreateBodyType
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly FSharpFunc<Unit, byte[]> item;

            [DebuggerNonUserCode]
            internal CreateBodyArray(FSharpFunc<Unit, byte[]> item)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public FSharpFunc<Unit, byte[]> Item => this.item;
        }

        [Serializable]
        [SpecialName]
        public sealed class CreateBodyStream : CreateBodyType
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly FSharpFunc<Stream, FSharpAsync<Unit>> item;

            [DebuggerNonUserCode]
            internal CreateBodyStream(FSharpFunc<Stream, FSharpAsync<Unit>> item)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
            public FSharpFunc<Stream, FSharpAsync<Unit>> Item => this.item;
        }
    }
}
