/*
 * Builds multipart form-data bodies asynchronously as chains of F# async steps. Each step is a
 * function object that captures the target stream, the boundary and the text writers. A text field
 * enters at BoundaryPartWriter, which writes the delimiter line and hands off to FieldHeaderWriter
 * for the Content-Disposition header, and then to WriteAsciiThenUtf8Body with the value. A file
 * part runs FileContentWriter, FileCopyStep, EmptyLineWriter and ClosingBoundaryWriter in that
 * order, then ends at CompletionStep. Each pair of steps is joined by a small bind class, so a
 * step runs only after the previous one succeeds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Http.Async
{
    internal static partial class AsyncHttpHelpers
    {
        /// <summary>
        /// Joins the header write from FieldHeaderWriter to the step that writes the field value.
        /// MakeAsync wraps it as an activation body.
        /// </summary>
        [Serializable]
        internal sealed class BindThenContinue : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            /// <summary>
            /// Async that must finish first; its unit result is discarded.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never), CompilerGenerated]
            public FSharpAsync<Unit> computation;
            /// <summary>
            /// Produces the next async once computation succeeds; it is called with unit.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never), CompilerGenerated]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerHidden, DebuggerStepThrough, CompilerGenerated]

            internal BindThenContinue(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            /// <summary>
            /// Bind starts computation under ctxt and, on success, calls binder and continues with
            /// its async in the same ctxt. An exception or cancellation in computation reaches ctxt
            /// without binder ever running.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
            }
        }

        /// <summary>
        /// Second step of a text field: writes the Content-Disposition line for the field name,
        /// then continues with the value.
        /// </summary>
        [Serializable]
        internal sealed class FieldHeaderWriter : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            /// <summary>
            /// Curried writer: applied to the stream and then to a line of text, it yields the
            /// async that writes that text. Used here for header and boundary lines.
            /// </summary>
            public FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeAsciiTo;
            /// <summary>
            /// Not used by this step; it is passed through unchanged to the value step.
            /// </summary>
            public FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeUtf8To;
            public Stream stream;
            /// <summary>
            /// Field value; only handed on to the next step, never written here.
            /// </summary>
            public string Value;
            /// <summary>
            /// Field name, placed inside the quoted name parameter of the header.
            /// </summary>
            public string Name;

            [DebuggerHidden, DebuggerStepThrough, CompilerGenerated]
            internal FieldHeaderWriter(FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeAsciiTo, FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeUtf8To, Stream stream, string value, string name)
            {
                this.writeAsciiTo = writeAsciiTo;
                this.writeUtf8To = writeUtf8To;
                this.stream = stream;
                this.Value = value;
                this.Name = name;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                FSharpAsync<Unit> computation;
                // Double quotes in the name are escaped with a backslash so they cannot end the
                // quoted parameter early. For the name a"b the header becomes Content-Disposition:
                // form-data; name="a\"b".
                string header = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, string>>(new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("Content-Disposition: form-data; name=\"%s\""))
                    .Invoke(this.Name.Replace("\"", "\\\""));
                // Applies the curried writer to the stream and then to the header, giving the
                // header write as the first computation of this step.
                computation = writeAsciiTo.Invoke(stream).Invoke(header);
                // The value step gets both writers, the stream and the value, and runs only after
                // the header write succeeds.
                FSharpFunc<Unit, FSharpAsync<Unit>> binder = new AsyncHttpHelpers.WriteAsciiThenUtf8Body(writeAsciiTo, writeUtf8To, stream, Value);
                // The returned async runs the header write and then the value step when it is
                // started.
                return AsyncPrimitives.MakeAsync(new AsyncHttpHelpers.BindThenContinue(computation, binder));
            }
        }

        /// <summary>
        /// Joins the delimiter write in BoundaryPartWriter to FieldHeaderWriter, with the same bind
        /// behaviour as BindThenContinue.
        /// </summary>
        [Serializable]
        internal sealed class BindThenWrite : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never), CompilerGenerated]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never), CompilerGenerated]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerHidden, DebuggerStepThrough, CompilerGenerated]

            internal BindThenWrite(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
            }
        }

        /// <summary>
        /// Entry step for one text field: takes a (name, value) tuple, writes the delimiter line
        /// and chains on to the header and value steps. Each call builds a fresh chain, so one
        /// instance can be applied to every field with the same stream and boundary.
        /// </summary>
        [Serializable]
        internal sealed class BoundaryPartWriter : FSharpFunc<Tuple<string, string>, FSharpAsync<Unit>>
        {
            public FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeAsciiTo;
            public FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeUtf8To;
            /// <summary>
            /// Boundary text without leading dashes; the dashes are added when each line is
            /// formatted.
            /// </summary>
            public string boundary;
            public Stream stream;

            [DebuggerHidden, DebuggerStepThrough, CompilerGenerated]
            internal BoundaryPartWriter(FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeAsciiTo, FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeUtf8To, string boundary, Stream stream)
            {
                this.writeAsciiTo = writeAsciiTo;
                this.writeUtf8To = writeUtf8To;
                this.boundary = boundary;
                this.stream = stream;
            }

            public override FSharpAsync<Unit> Invoke(Tuple<string, string> field)
            {
                // The tuple order is (name, value): Item1 is the name and Item2 is the value.
                string value = field.Item2;
                string name = field.Item1;
                FSharpAsync<Unit> computation;
                // The delimiter line is two dashes followed by the boundary; the boundary xyz
                // gives --xyz.
                string line = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, string>>(new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("--%s"))
                    .Invoke(this.boundary);
                computation = writeAsciiTo.Invoke(stream).Invoke(line);
                // The header step receives the name and value taken from the tuple, and runs only
                // after the delimiter write succeeds.
                FSharpFunc<Unit, FSharpAsync<Unit>> binder = new AsyncHttpHelpers.FieldHeaderWriter(writeAsciiTo, this.writeUtf8To, stream, value, name);
                return AsyncPrimitives.MakeAsync(new AsyncHttpHelpers.BindThenWrite(computation, binder));
            }
        }

        /// <summary>
        /// Forwards each call to Inner and returns its result unchanged.
        /// </summary>
        [Serializable]
        internal sealed class StringFunctionWrapper : FSharpFunc<string, string>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never), CompilerGenerated]
            public FSharpFunc<string, string> Inner;

            [DebuggerHidden, DebuggerStepThrough, CompilerGenerated]

            internal StringFunctionWrapper(FSharpFunc<string, string> inner)
            {
                this.Inner = inner;
            }

            public override string Invoke(string text)
            {
                return this.Inner.Invoke(text);
            }
        }

        /// <summary>
        /// Curried two-string function. The first string is passed to Outer and the result is
        /// wrapped in StringFunctionWrapper, so applying a second string yields
        /// Outer(first)(second).
        /// </summary>
        [Serializable]
        internal sealed class CurriedStringFunction : FSharpFunc<string, FSharpFunc<string, string>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never), CompilerGenerated]
            public FSharpFunc<string, FSharpFunc<string, string>> Outer;

            [DebuggerHidden, DebuggerStepThrough, CompilerGenerated]

            internal CurriedStringFunction(FSharpFunc<string, FSharpFunc<string, string>> outer)
            {
                this.Outer = outer;
            }

            public override FSharpFunc<string, string> Invoke(string first)
            {
                FSharpFunc<string, string> inner = this.Outer.Invoke(first);
                return new AsyncHttpHelpers.StringFunctionWrapper(inner);
            }
        }

        /// <summary>
        /// Activation body that does no work of its own and immediately reports success to its
        /// context.
        /// </summary>
        [Serializable]
        internal sealed class CompleteAsync : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerHidden, DebuggerStepThrough, CompilerGenerated]
            internal CompleteAsync()
            {
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // The unit value is represented as null in F#, so this completes the async with
                // unit.
                return ctxt.OnSuccess(null);
            }
        }

        /// <summary>
        /// Final binder of the file chain: it ignores its argument and returns an async that just
        /// succeeds, so the whole chain yields unit.
        /// </summary>
        [Serializable]
        internal sealed class CompletionStep : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerHidden, DebuggerStepThrough, CompilerGenerated]
            internal CompletionStep()
            {
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                return AsyncPrimitives.MakeAsync(new AsyncHttpHelpers.CompleteAsync());
            }
        }

        /// <summary>
        /// Joins the closing delimiter write to CompletionStep.
        /// </summary>
        [Serializable]
        internal sealed class BindThenFinish : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never), CompilerGenerated]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never), CompilerGenerated]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerHidden, DebuggerStepThrough, CompilerGenerated]

            internal BindThenFinish(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
            }
        }

        /// <summary>
        /// Writes the closing delimiter that ends the multipart body, then finishes through
        /// CompletionStep.
        /// </summary>
        [Serializable]
        internal sealed class ClosingBoundaryWriter : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeAsciiTo;
            public string boundary;
            public Stream stream;

            [DebuggerHidden, DebuggerStepThrough, CompilerGenerated]
            internal ClosingBoundaryWriter(FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeAsciiTo, string boundary, Stream stream)
            {
                this.writeAsciiTo = writeAsciiTo;
                this.boundary = boundary;
                this.stream = stream;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                FSharpAsync<Unit> computation;
                // The closing delimiter has two dashes on both sides; the boundary xyz gives
                // --xyz--. This marks the end of the whole body, so no part may follow it.
                string line =
                    PrintfModule
                        .PrintFormatToStringThen<FSharpFunc<string, string>>(
                            new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("--%s--"))
                        .Invoke(this.boundary);
                computation = writeAsciiTo.Invoke(stream).Invoke(line);
                FSharpFunc<Unit, FSharpAsync<Unit>> binder = new AsyncHttpHelpers.CompletionStep();
                return AsyncPrimitives.MakeAsync(new AsyncHttpHelpers.BindThenFinish(computation, binder));
            }
        }

        /// <summary>
        /// Joins the empty-string write in EmptyLineWriter to ClosingBoundaryWriter.
        /// </summary>
        [Serializable]
        internal sealed class BindThenClose : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never), CompilerGenerated]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never), CompilerGenerated]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerHidden, DebuggerStepThrough, CompilerGenerated]

            internal BindThenClose(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
            }
        }

        /// <summary>
        /// Runs after the file bytes are copied: passes an empty string to writeAsciiTo, then
        /// writes the closing delimiter.
        /// </summary>
        [Serializable]
        internal sealed class EmptyLineWriter : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeAsciiTo;
            public string boundary;
            public Stream stream;

            [DebuggerHidden, DebuggerStepThrough, CompilerGenerated]
            internal EmptyLineWriter(FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeAsciiTo, string boundary, Stream stream
                )
            {
                this.writeAsciiTo = writeAsciiTo;
                this.boundary = boundary;
                this.stream = stream;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                // The empty string goes through the same writer as the boundary lines, between the
                // file bytes and the closing delimiter.
                FSharpAsync<Unit> computation = writeAsciiTo.Invoke(stream).Invoke("");
                FSharpFunc<Unit, FSharpAsync<Unit>> binder = new AsyncHttpHelpers.ClosingBoundaryWriter(writeAsciiTo, boundary, stream
                    );
                return AsyncPrimitives.MakeAsync(new AsyncHttpHelpers.BindThenClose(computation, binder));
            }
        }

        /// <summary>
        /// Joins the file copy to EmptyLineWriter. If the copy task faults, the fault goes to the
        /// context and EmptyLineWriter never runs.
        /// </summary>
        [Serializable]
        internal sealed class BindAfterCopy : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never), CompilerGenerated]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never), CompilerGenerated]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerHidden, DebuggerStepThrough, CompilerGenerated]

            internal BindAfterCopy(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
            }
        }

        /// <summary>
        /// Body of the using block: copies the opened file into the target stream, then continues
        /// with EmptyLineWriter, so the rest of the chain runs while the file is still open.
        /// </summary>
        [Serializable]
        internal sealed class FileCopyStep : FSharpFunc<FileStream, FSharpAsync<Unit>>
        {
            public FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeAsciiTo;
            public string boundary;
            public Stream stream;

            [DebuggerHidden, DebuggerStepThrough, CompilerGenerated]
            internal FileCopyStep(FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeAsciiTo, string boundary, Stream stream
                )
            {
                this.writeAsciiTo = writeAsciiTo;
                this.boundary = boundary;
                this.stream = stream;
            }

            public override FSharpAsync<Unit> Invoke(FileStream fileStream)
            {
                // AwaitTask turns the copy task into an async. CopyToAsync reads from the current
                // file position, which is the start of the file right after OpenRead, through to
                // the end.
                FSharpAsync<Unit> computation =
                    FSharpAsync.AwaitTask(
                        fileStream.CopyToAsync(stream));
                FSharpFunc<Unit, FSharpAsync<Unit>> binder = new AsyncHttpHelpers.EmptyLineWriter(writeAsciiTo, boundary, stream
                    );
                return AsyncPrimitives.MakeAsync(new AsyncHttpHelpers.BindAfterCopy(computation, binder));
            }
        }

        /// <summary>
        /// Starts the file content: opens the file for reading and scopes that stream to the copy
        /// and every step after it.
        /// </summary>
        [Serializable]
        internal sealed class FileContentWriter : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public FileInfo file;
            public FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeAsciiTo;
            public string boundary;
            public Stream stream;

            [DebuggerHidden, DebuggerStepThrough, CompilerGenerated]
            internal FileContentWriter(FileInfo file, FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeAsciiTo, string boundary, Stream stream
                )
            {
                this.file = file;
                this.writeAsciiTo = writeAsciiTo;
                this.boundary = boundary;
                this.stream = stream;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                // The file is opened as soon as Invoke runs, so a missing or unreadable file
                // throws from Invoke itself. Using disposes the FileStream when the chained async
                // ends, whether it succeeds, fails or is cancelled, and this happens only after
                // the closing delimiter is written.
                return
                    ExtraTopLevelOperators.DefaultAsyncBuilder.Using<FileStream, Unit>(
                        this.file.OpenRead(),
                        new AsyncHttpHelpers.FileCopyStep(writeAsciiTo, boundary,
                            stream));
            }
        }

        /// <summary>
        /// Binds one unit async to the next in the same way as the other bind classes.
        /// </summary>
        [Serializable]
        internal sealed class BindAfterFile : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never), CompilerGenerated]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never), CompilerGenerated]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerHidden, DebuggerStepThrough, CompilerGenerated]

            internal BindAfterFile(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
            }
        }

        [Serializable]
        internal sealed partial class FilePartState : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            /// <summary>
            /// Holds the same file, ASCII writer, boundary and stream that FileContentWriter takes,
            /// so a file part can be started from these four values.
            /// </summary>
            public FileInfo file;
            public FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeAsciiTo;
            public string boundary;
            public Stream stream;

            [DebuggerHidden, DebuggerStepThrough, CompilerGenerated]
            internal FilePartState(FileInfo file, FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeAsciiTo, string boundary, Stream stream
                )
            {
                this.file = file;
                this.writeAsciiTo = writeAsciiTo;
                this.boundary = boundary;
                this.stream = stream;
            }
        }
    }
}
