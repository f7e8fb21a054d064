/*
 * Builds the body of a multipart/form-data upload as a chain of F# async closures. The form fields
 * are written first. Then comes one file part: a boundary line, a Content-Disposition header, a
 * Content-Type header, an empty line and the file contents. WriteMultipartToStream is the entry
 * point: given a stream, it delays WriteMultipartBody. Each later step writes one line, builds the
 * next step with the same stream, boundary and line writers, and joins the two with a bind
 * activation, so the lines go out strictly in that order and only once the returned async is
 * started. The remaining closures forward request creation, body writing, response reading and
 * parsing to a BaseHttpClient.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Elvera.Http;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

using LineWriter = Microsoft.FSharp.Core.FSharpFunc<System.IO.Stream, Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>>>;
using UnitStep = Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>>;
using UnitActivation = Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Control.AsyncReturn>;

namespace Http.Async;

internal static partial class AsyncHttpHelpers {
    internal sealed partial class FilePartState : UnitStep {
        /// <summary>
        /// Writes an empty string, which the line writer turns into a bare CRLF that ends the part
        /// headers. Only after that write completes does BindAfterFile start FileContentWriter,
        /// which carries the same file, boundary and stream.
        /// </summary>
        public override FSharpAsync<Unit> Invoke(Unit _) {
            var emptyLine = writeAsciiTo.Invoke(stream).Invoke("");
            UnitStep next = new FileContentWriter(@file, writeAsciiTo, boundary, stream);
            return AsyncPrimitives.MakeAsync<Unit>(new BindAfterFile(emptyLine, next));
        }
    }

    /// <summary>
    /// Activation that runs computation (the Content-Type line) and hands its unit result to
    /// binder, so the blank line and file contents start only after the header write has finished.
    /// </summary>
    [Serializable]
    internal sealed class BindContentTypeStep : UnitActivation {
        public FSharpAsync<Unit> computation;
        public UnitStep binder;

        internal BindContentTypeStep(FSharpAsync<Unit> computation, UnitStep binder) {
            this.computation = computation;
            this.binder = binder;
        }

        public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
            return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
        }
    }

    /// <summary>
    /// Third step of the file part, run after the Content-Disposition line, which writes the part's
    /// Content-Type header.
    /// </summary>
    [Serializable]
    internal sealed class WriteFileContentType : UnitStep {
        public FileInfo @file;
        public LineWriter writeAsciiTo;
        public LineWriter writeUtf8To;
        public string boundary;
        public Stream stream;

        internal WriteFileContentType(FileInfo @file, LineWriter writeAsciiTo, LineWriter writeUtf8To, string boundary, Stream stream) {
            this.@file = @file;
            this.writeAsciiTo = writeAsciiTo;
            this.writeUtf8To = writeUtf8To;
            this.boundary = boundary;
            this.stream = stream;
        }

        public override FSharpAsync<Unit> Invoke(Unit _) {
            // The media type is a fixed constant, so every file part gets this Content-Type
            // whatever the file's actual name or extension.
            var contentTypeLine = "Content-Type: " + "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
            // This header goes through writeUtf8To, while the boundary, disposition and blank
            // lines use writeAsciiTo.
            var writeLine = writeUtf8To.Invoke(stream).Invoke(contentTypeLine);
            UnitStep next = new FilePartState(@file, writeAsciiTo, boundary, stream);
            return AsyncPrimitives.MakeAsync<Unit>(new BindContentTypeStep(writeLine, next));
        }
    }

    /// <summary>
    /// Activation that sequences the Content-Disposition write before the Content-Type step by
    /// binding computation to binder.
    /// </summary>
    [Serializable]
    internal sealed class BindDispositionStep : UnitActivation {
        public FSharpAsync<Unit> computation;
        public UnitStep binder;

        internal BindDispositionStep(FSharpAsync<Unit> computation, UnitStep binder) {
            this.computation = computation;
            this.binder = binder;
        }

        public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
            return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
        }
    }

    /// <summary>
    /// Second step of the file part, which names the form field and the uploaded file's name.
    /// </summary>
    [Serializable]
    internal sealed class WriteFileDisposition : UnitStep {
        public string fileParamName;
        public FileInfo @file;
        public LineWriter writeAsciiTo;
        public LineWriter writeUtf8To;
        public string boundary;
        public Stream stream;

        internal WriteFileDisposition(string fileParamName, FileInfo @file, LineWriter writeAsciiTo, LineWriter writeUtf8To, string boundary, Stream stream) {
            this.fileParamName = fileParamName;
            this.@file = @file;
            this.writeAsciiTo = writeAsciiTo;
            this.writeUtf8To = writeUtf8To;
            this.boundary = boundary;
            this.stream = stream;
        }

        public override FSharpAsync<Unit> Invoke(Unit _) {
            var fileName = Path.GetFileName(@file.Name);
            // Double quotes in both values are prefixed with a backslash so they stay inside the
            // quoted parameter; a field name a"b is written as name="a\"b".
            var fileParamHeader = $"Content-Disposition: form-data; name=\"{fileParamName.Replace("\"", "\\\"")}\"; filename=\"{fileName.Replace("\"", "\\\"")}\"";
            var writeLine = writeAsciiTo.Invoke(stream).Invoke(fileParamHeader);
            UnitStep next = new WriteFileContentType(@file, writeAsciiTo, writeUtf8To, boundary, stream);
            return AsyncPrimitives.MakeAsync<Unit>(new BindDispositionStep(writeLine, next));
        }
    }

    /// <summary>
    /// Activation that runs the boundary-line write and only then invokes binder to start the
    /// Content-Disposition step.
    /// </summary>
    [Serializable]
    internal sealed class BindBoundaryStep : UnitActivation {
        public FSharpAsync<Unit> computation;
        public UnitStep binder;

        internal BindBoundaryStep(FSharpAsync<Unit> computation, UnitStep binder) {
            this.computation = computation;
            this.binder = binder;
        }

        public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
            return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
        }
    }

    /// <summary>
    /// First step of the file part, started after every form field has been written.
    /// </summary>
    [Serializable]
    internal sealed class WriteBoundaryLine : UnitStep {
        public string fileParamName;
        public FileInfo @file;
        public LineWriter writeAsciiTo;
        public LineWriter writeUtf8To;
        public string boundary;
        public Stream stream;

        internal WriteBoundaryLine(string fileParamName, FileInfo @file, LineWriter writeAsciiTo, LineWriter writeUtf8To, string boundary, Stream stream) {
            this.fileParamName = fileParamName;
            this.@file = @file;
            this.writeAsciiTo = writeAsciiTo;
            this.writeUtf8To = writeUtf8To;
            this.boundary = boundary;
            this.stream = stream;
        }

        public override FSharpAsync<Unit> Invoke(Unit _) {
            // A part delimiter is "--" followed by the boundary; with boundary abc the stream
            // receives --abc and then CRLF from the line writer.
            var writeLine = writeAsciiTo.Invoke(stream).Invoke($"--{boundary}");
            UnitStep next = new WriteFileDisposition(fileParamName, @file, writeAsciiTo, writeUtf8To, boundary, stream);
            return AsyncPrimitives.MakeAsync<Unit>(new BindBoundaryStep(writeLine, next));
        }
    }

    /// <summary>
    /// Continuation used after the form fields: it ignores the unit result and returns the
    /// file-part async that was built beforehand.
    /// </summary>
    [Serializable]
    internal sealed class ReturnBoundaryComputation : UnitStep {
        public FSharpAsync<Unit> computation2;

        internal ReturnBoundaryComputation(FSharpAsync<Unit> computation2) {
            this.computation2 = computation2;
        }

        public override FSharpAsync<Unit> Invoke(Unit _) {
            return computation2;
        }
    }

    /// <summary>
    /// Activation that runs the whole form-field loop (computation1) before part2, so the file part
    /// always follows the last field.
    /// </summary>
    [Serializable]
    internal sealed class BindFormDataStep : UnitActivation {
        public FSharpAsync<Unit> computation1;
        public UnitStep part2;

        internal BindFormDataStep(FSharpAsync<Unit> computation1, UnitStep part2) {
            this.computation1 = computation1;
            this.part2 = part2;
        }

        public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
            return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation1, part2);
        }
    }

    /// <summary>
    /// Top-level body writer, which runs the form fields and then the file part on one stream.
    /// </summary>
    [Serializable]
    internal sealed class WriteMultipartBody : UnitStep {
        public IEnumerable<Tuple<string, string>> formData;
        public string fileParamName;
        public FileInfo @file;
        public LineWriter writeAsciiTo;
        public LineWriter writeUtf8To;
        public string boundary;
        public Stream stream;

        internal WriteMultipartBody(IEnumerable<Tuple<string, string>> formData, string fileParamName, FileInfo @file, LineWriter writeAsciiTo, LineWriter writeUtf8To, string boundary, Stream stream) {
            this.formData = formData;
            this.fileParamName = fileParamName;
            this.@file = @file;
            this.writeAsciiTo = writeAsciiTo;
            this.writeUtf8To = writeUtf8To;
            this.boundary = boundary;
            this.stream = stream;
        }

        public override FSharpAsync<Unit> Invoke(Unit _) {
            var asyncBuilder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            // For runs BoundaryPartWriter once per tuple, in the order the sequence yields them,
            // and waits for each one; an empty formData writes no fields and moves straight on to
            // the file part.
            var writeFields = asyncBuilder.For<Tuple<string, string>>(formData, new BoundaryPartWriter(writeAsciiTo, writeUtf8To, boundary, stream));
            // Wrapping WriteBoundaryLine in Delay means its chain of header steps is built only
            // when the loop has finished and the file part actually runs.
            var writeFilePart = asyncBuilder.Delay<Unit>(new WriteBoundaryLine(fileParamName, @file, writeAsciiTo, writeUtf8To, boundary, stream));
            UnitStep next = new ReturnBoundaryComputation(writeFilePart);
            return AsyncPrimitives.MakeAsync<Unit>(new BindFormDataStep(writeFields, next));
        }
    }

    /// <summary>
    /// Curried form of the body writer: the fields, file and writers are captured first, and the
    /// target stream is supplied later when the request body is opened.
    /// </summary>
    [Serializable]
    internal sealed class WriteMultipartToStream : FSharpFunc<Stream, FSharpAsync<Unit>> {
        public IEnumerable<Tuple<string, string>> formData;
        public string fileParamName;
        public FileInfo @file;
        public LineWriter writeAsciiTo;
        public LineWriter writeUtf8To;
        public string boundary;

        internal WriteMultipartToStream(IEnumerable<Tuple<string, string>> formData, string fileParamName, FileInfo @file, LineWriter writeAsciiTo, LineWriter writeUtf8To, string boundary) {
            this.formData = formData;
            this.fileParamName = fileParamName;
            this.@file = @file;
            this.writeAsciiTo = writeAsciiTo;
            this.writeUtf8To = writeUtf8To;
            this.boundary = boundary;
        }

        public override FSharpAsync<Unit> Invoke(Stream stream) {
            // Delay defers creating WriteMultipartBody until the async is started, so each start
            // builds a fresh chain bound to this stream.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new WriteMultipartBody(formData, fileParamName, @file, writeAsciiTo, writeUtf8To, boundary, stream));
        }
    }

    /// <summary>
    /// Line writer behind the async header writes, taking the stream and the text as two curried
    /// arguments.
    /// </summary>
    [Serializable]
    internal sealed class EncodedLineWriter : OptimizedClosures.FSharpFunc<Stream, string, FSharpAsync<Unit>> {
        public Encoding encoding;

        internal EncodedLineWriter(Encoding encoding) {
            this.encoding = encoding;
        }

        public override FSharpAsync<Unit> Invoke(Stream stream, string str) {
            // CRLF is appended before encoding, so each call writes exactly one terminated line;
            // "--abc" becomes 7 bytes in a single-byte encoding such as ASCII.
            var bytes = encoding.GetBytes(str + "\r\n");
            // Writes the whole array, from offset 0 for bytes.Length bytes, as one asynchronous
            // write.
            return CommonExtensions.AsyncWrite(stream, bytes, FSharpOption<int>.Some(0), FSharpOption<int>.Some(bytes.Length));
        }
    }

    /// <summary>
    /// Two-argument closure that lets request creation be passed around as a function value; it
    /// forwards the request and the optional timeout to createHttpWebRequest on the captured
    /// client.
    /// </summary>
    [Serializable]
    internal sealed class HttpWebRequestFactory : OptimizedClosures.FSharpFunc<HttpReq, FSharpOption<TimeSpan>, HttpWebRequest> {
        public BaseHttpClient @this;

        public override HttpWebRequest Invoke(HttpReq httpReq, FSharpOption<TimeSpan> timeout) {
            return @this.createHttpWebRequest(httpReq, timeout);
        }
    }

    /// <summary>
    /// Forwards a fully built byte array body to the client's writeBody for the given request.
    /// </summary>
    [Serializable]
    internal sealed class BodyBytesWriter : OptimizedClosures.FSharpFunc<HttpWebRequest, byte[], FSharpAsync<Unit>> {
        public BaseHttpClient @this;

        public override FSharpAsync<Unit> Invoke(HttpWebRequest req, byte[] postBytes) {
            return @this.writeBody(req, postBytes);
        }
    }

    /// <summary>
    /// Forwards a stream-writing function, such as WriteMultipartToStream, to writeBodyStream so
    /// the body can be produced directly into the request stream.
    /// </summary>
    [Serializable]
    internal sealed class BodyStreamWriter : OptimizedClosures.FSharpFunc<HttpWebRequest, FSharpFunc<Stream, FSharpAsync<Unit>>, FSharpAsync<Unit>> {
        public BaseHttpClient @this;

        public override FSharpAsync<Unit> Invoke(HttpWebRequest req, FSharpFunc<Stream, FSharpAsync<Unit>> writeToStream) {
            return @this.writeBodyStream(req, writeToStream);
        }
    }

    /// <summary>
    /// Forwards to the client's getResponse to obtain the response for a prepared request
    /// asynchronously.
    /// </summary>
    [Serializable]
    internal sealed class GetResponseFunc : FSharpFunc<HttpWebRequest, FSharpAsync<HttpWebResponse>> {
        public BaseHttpClient @this;

        public override FSharpAsync<HttpWebResponse> Invoke(HttpWebRequest req) {
            return @this.getResponse(req);
        }
    }

    /// <summary>
    /// Forwards to fromWebResponse, which turns the raw web response into an HttpResp
    /// asynchronously.
    /// </summary>
    [Serializable]
    internal sealed class ParseResponseFunc : FSharpFunc<HttpWebResponse, FSharpAsync<HttpResp>> {
        public BaseHttpClient @this;

        public override FSharpAsync<HttpResp> Invoke(HttpWebResponse webResp) {
            return @this.fromWebResponse(webResp);
        }
    }

    /// <summary>
    /// Converts a timeout TimeSpan into the whole-millisecond int form.
    /// </summary>
    [Serializable]
    internal sealed class TimeoutToMilliseconds : FSharpFunc<TimeSpan, int> {
        internal TimeoutToMilliseconds() {
        }

        public override int Invoke(TimeSpan t) {
            // The cast drops the fractional part toward zero, so 2.7 ms becomes 2 and a timeout
            // under one millisecond becomes 0.
            return (int)t.TotalMilliseconds;
        }
    }
}
