/*
 * Builds F# async computations by hand from closure objects that call AsyncPrimitives directly. To
 * read a response, UsingResponseStream opens the HttpWebResponse stream, UsingMemoryStream and
 * CopyResponseToMemory copy it into a MemoryStream, and ReadResponseBody decodes those bytes as
 * UTF-8 into an HttpResp. SendRequestFactory takes five request-stage functions as a tuple and
 * returns a SendRequestFunc that passes them, with the request and an optional timeout, to
 * DefaultHttpClient.send. HeaderInjectingHttpClient appends two headers before it delegates to
 * another IHttpClient, and the remaining closures return unit, wrap a value in Ok, or chain one
 * async into the next.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Linq;

using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;

using Elvera.Batteries;
using Elvera.Batteries.Errors;
using Elvera.Http;

namespace Http.Async {
  internal static partial class AsyncHttpHelpers
  {

    /// <summary>
    /// The last step of the response chain: an async body that completes at once with a prepared
    /// HttpResp, with no waiting or I/O of its own.
    /// </summary>
    internal sealed class ResponseReturn 
      : FSharpFunc<AsyncActivation<HttpResp>, AsyncReturn>
    {
      /// <summary>
      /// Set once by the constructor and handed unchanged to the continuation on every run.
      /// </summary>
      public HttpResp value;

      internal ResponseReturn(HttpResp value) {
        this.value = value;
      }

      /// <summary>
      /// Passes the stored response straight to the success continuation, so running the same async
      /// twice yields the same HttpResp instance.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<HttpResp> ctxt) {
        return ctxt.OnSuccess(value);
      }
    }

    internal sealed class ReadResponseBody 
      : FSharpFunc<Unit, FSharpAsync<HttpResp>>
    {
      /// <summary>
      /// Used only for its status code and as the raw response kept inside HttpResp; its body
      /// stream is read elsewhere in the chain.
      /// </summary>
      public HttpWebResponse webResp;
      public MemoryStream    memoryStream;

      internal ReadResponseBody(HttpWebResponse webResp, MemoryStream memoryStream) {
        this.webResp      = webResp;
        this.memoryStream = memoryStream;
      }

      /// <summary>
      /// Runs only after the copy has finished, because BindResponseBody binds it behind
      /// StreamEx.AsyncCopyTo, and before the MemoryStream is disposed, because the enclosing Using
      /// waits for the whole body to end.
      /// </summary>
      public override FSharpAsync<HttpResp> Invoke(Unit unit) {
        // GetBuffer returns the whole internal array, which is often longer than the data written,
        // so Length limits decoding to the copied bytes; with 5 bytes copied into a 256-byte
        // buffer, only those 5 are decoded. The bytes are always decoded as UTF-8, whatever
        // charset the response declares.
        var str = Encoding.UTF8.GetString(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
        var response = new HttpResp(str, webResp.StatusCode, webResp);
        return AsyncPrimitives.MakeAsync<HttpResp>(new ResponseReturn(response));
      }
    }

    /// <summary>
    /// Sequences two steps: it runs the unit-returning copy first and feeds its result to the
    /// binder, so the body is decoded only after every byte has been written to memory.
    /// </summary>
    internal sealed class BindResponseBody 
      : FSharpFunc<AsyncActivation<HttpResp>, AsyncReturn>
    {
      /// <summary>
      /// The copy from the response stream into memory; its unit result carries no data and only
      /// marks completion.
      /// </summary>
      public FSharpAsync<Unit>                       computation;
      public FSharpFunc<Unit, FSharpAsync<HttpResp>> binder;

      internal BindResponseBody(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<HttpResp>> binder) {
        this.computation = computation;
        this.binder      = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<HttpResp> ctxt) {
        return AsyncPrimitives.Bind<HttpResp, Unit>(ctxt, computation, binder);
      }
    }

    internal sealed class CopyResponseToMemory 
      : FSharpFunc<MemoryStream, FSharpAsync<HttpResp>>
    {
      public HttpWebResponse webResp;
      public Stream          responseStream;

      internal CopyResponseToMemory(HttpWebResponse webResp, Stream responseStream) {
        this.webResp        = webResp;
        this.responseStream = responseStream;
      }

      /// <summary>
      /// Called by Using with the fresh MemoryStream; the copy and the read share that one stream,
      /// so the read sees exactly what the copy wrote.
      /// </summary>
      public override FSharpAsync<HttpResp> Invoke(MemoryStream memoryStream) {
        var copy     = StreamEx.AsyncCopyTo(responseStream, memoryStream);
        var readBody = new ReadResponseBody(webResp, memoryStream);
        return AsyncPrimitives.MakeAsync<HttpResp>(new BindResponseBody(copy, readBody));
      }
    }

    internal sealed class UsingMemoryStream 
      : FSharpFunc<Stream, FSharpAsync<HttpResp>>
    {
      public HttpWebResponse webResp;

      internal UsingMemoryStream(HttpWebResponse webResp) {
        this.webResp = webResp;
      }

      public override FSharpAsync<HttpResp> Invoke(Stream responseStream) {
        // Using disposes the MemoryStream when the inner async ends, whether it succeeds or fails,
        // so nothing may keep the stream after the HttpResp is built.
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Using<MemoryStream, HttpResp>(
                 new MemoryStream(), new CopyResponseToMemory(webResp, responseStream));
      }
    }

    // This function extracts the webserver response into an HttpResp.
    internal sealed class UsingResponseStream 
      : FSharpFunc<Unit, FSharpAsync<HttpResp>>
    {
      /// <summary>
      /// The response whose body stream is opened each time Invoke runs, not when this object is
      /// built.
      /// </summary>
      public HttpWebResponse webResp;

      internal UsingResponseStream(HttpWebResponse webResp) {
        this.webResp = webResp;
      }

      public override FSharpAsync<HttpResp> Invoke(Unit unit) {
        // The response stream is the outer Using and the memory stream the inner one, so the
        // memory stream is disposed first and the response stream after it.
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Using<Stream, HttpResp>(
                 webResp.GetResponseStream(), new UsingMemoryStream(webResp));
      }
    }

    internal sealed partial class SendRequestFunc 
      : OptimizedClosures.FSharpFunc<HttpReq, FSharpOption<TimeSpan>, FSharpAsync<Result<HttpResp, Exception>>>
    {
      /// <summary>
      /// Passed unchanged to every send call; together with the five functions below it fixes how
      /// one request is built, written, sent and read.
      /// </summary>
      public DefaultHttpClient client;
      public FSharpFunc<HttpReq, FSharpFunc<FSharpOption<TimeSpan>, HttpWebRequest>>                       createHttpWebRequest;
      public FSharpFunc<HttpWebRequest, FSharpFunc<byte[], FSharpAsync<Unit>>>                             writeBody;
      public FSharpFunc<HttpWebRequest, FSharpFunc<FSharpFunc<Stream, FSharpAsync<Unit>>, FSharpAsync<Unit>>> writeBodyStream;
      public FSharpFunc<HttpWebRequest, FSharpAsync<HttpWebResponse>>                                      getResponse;
      public FSharpFunc<HttpWebResponse, FSharpAsync<HttpResp>>                                            fromWebResponse;

      internal SendRequestFunc(DefaultHttpClient client, FSharpFunc<HttpReq, FSharpFunc<FSharpOption<TimeSpan>, HttpWebRequest>> createHttpWebRequest, FSharpFunc<HttpWebRequest, FSharpFunc<byte[], FSharpAsync<Unit>>> writeBody, FSharpFunc<HttpWebRequest, FSharpFunc<FSharpFunc<Stream, FSharpAsync<Unit>>, FSharpAsync<Unit>>> writeBodyStream, FSharpFunc<HttpWebRequest, FSharpAsync<HttpWebResponse>> getResponse, FSharpFunc<HttpWebResponse, FSharpAsync<HttpResp>> fromWebResponse) {
        this.client = client;
        this.createHttpWebRequest = createHttpWebRequest;
        this.writeBody = writeBody;
        this.writeBodyStream = writeBodyStream;
        this.getResponse = getResponse;
        this.fromWebResponse = fromWebResponse;
      }

      /// <summary>
      /// Only forwards: the type arguments fix the timeout as an optional TimeSpan, the transport
      /// request as HttpWebRequest, body writes as Stream and the final result as HttpResp.
      /// </summary>
      public override FSharpAsync<Result<HttpResp, Exception>> Invoke(HttpReq req, FSharpOption<TimeSpan> timeout) {
        return client.send<FSharpOption<TimeSpan>, HttpWebRequest, Stream, HttpWebResponse, HttpResp>(
                 createHttpWebRequest, writeBody, writeBodyStream, getResponse, fromWebResponse, req, timeout);
      }
    }

    /// <summary>
    /// Turns a five-function tuple into a curried request-then-timeout function. There is no
    /// constructor, so client must be assigned before Invoke is called.
    /// </summary>
    internal sealed class SendRequestFactory 
      : FSharpFunc<
          Tuple<FSharpFunc<HttpReq, FSharpFunc<FSharpOption<TimeSpan>, HttpWebRequest>>,
                FSharpFunc<HttpWebRequest, FSharpFunc<byte[], FSharpAsync<Unit>>>,
                FSharpFunc<HttpWebRequest, FSharpFunc<FSharpFunc<Stream, FSharpAsync<Unit>>, FSharpAsync<Unit>>>,
                FSharpFunc<HttpWebRequest, FSharpAsync<HttpWebResponse>>,
                FSharpFunc<HttpWebResponse, FSharpAsync<HttpResp>>>,
          FSharpFunc<HttpReq, FSharpFunc<FSharpOption<TimeSpan>, FSharpAsync<Result<HttpResp, Exception>>>>>
    {
      /// <summary>
      /// Read when Invoke runs and stored into that SendRequestFunc, so assigning it later does not
      /// change functions already returned.
      /// </summary>
      public DefaultHttpClient client;

      public override FSharpFunc<HttpReq, FSharpFunc<FSharpOption<TimeSpan>, FSharpAsync<Result<HttpResp, Exception>>>> Invoke(
        Tuple<FSharpFunc<HttpReq, FSharpFunc<FSharpOption<TimeSpan>, HttpWebRequest>>,
              FSharpFunc<HttpWebRequest, FSharpFunc<byte[], FSharpAsync<Unit>>>,
              FSharpFunc<HttpWebRequest, FSharpFunc<FSharpFunc<Stream, FSharpAsync<Unit>>, FSharpAsync<Unit>>>,
              FSharpFunc<HttpWebRequest, FSharpAsync<HttpWebResponse>>,
              FSharpFunc<HttpWebResponse, FSharpAsync<HttpResp>>> tupledArg) {
        // The tuple order is fixed: request builder, byte writer, stream writer, response getter,
        // then response reader, matching SendRequestFunc's constructor.
        var createHttpWebRequest = tupledArg.Item1;
        var writeBody            = tupledArg.Item2;
        var writeBodyStream      = tupledArg.Item3;
        var getResponse          = tupledArg.Item4;
        var fromWebResponse      = tupledArg.Item5;
        return new SendRequestFunc(client, createHttpWebRequest, writeBody, writeBodyStream, 
                                   getResponse, fromWebResponse);
      }
    }

    /// <summary>
    /// Decorator with no constructor; all four fields must be set before Send is called, and http
    /// is the client that actually sends.
    /// </summary>
    internal sealed class HeaderInjectingHttpClient : IHttpClient
    {
      public string                           appVersion;
      public string                           origin;
      public FSharpOption<string>             elveraEnrollmentToken;
      public IHttpClient                      http;

      FSharpAsync<Result<HttpResp, Exception>> IHttpClient.Send(HttpReq req, FSharpOption<TimeSpan> timeout) {
        // The application header heads a list whose tail is whatever CreateOriginShortHeader
        // returns; both calls take appVersion, and only the second also uses origin and the
        // optional token.
        var extraHeaders = FSharpList<Tuple<string, string>>.Cons(
                             HttpReq.CreateXApplicationHeader(appVersion),
                             HttpReq.CreateOriginShortHeader(appVersion, origin, elveraEnrollmentToken)
                           );
        // Builds a new HttpReq instead of changing the caller's one. The extra headers go after
        // the existing ones and no duplicates are removed, so a header already present is sent
        // twice.
        var enrichedRequest = new HttpReq(req.Url, req.Method, req.ContentType,
                                          SeqModule.Append<Tuple<string, string>>(req.Headers, extraHeaders),
                                          req.Body, req.Cookies);
        // The timeout is passed through untouched; this wrapper changes only the headers.
        return http.Send(enrichedRequest, timeout);
      }
    }

    /// <summary>
    /// Completes at once with unit, which F# represents as null, so OnSuccess(null) is the normal
    /// way to finish a unit async.
    /// </summary>
    internal sealed class UnitReturn 
      : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      internal UnitReturn() {
      }

      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
        return ctxt.OnSuccess(null);
      }
    }

    /// <summary>
    /// A binder that ignores its unit input and returns an already finished async, ending a unit
    /// chain.
    /// </summary>
    internal sealed class BodyWriteCompletion 
      : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      internal BodyWriteCompletion() {
      }

      public override FSharpAsync<Unit> Invoke(Unit unit) {
        return AsyncPrimitives.MakeAsync<Unit>(new UnitReturn());
      }
    }

    /// <summary>
    /// Runs a unit async and then the binder; the binder starts only after the first async
    /// succeeds.
    /// </summary>
    internal sealed class BindUnit 
      : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      public FSharpAsync<Unit>                   computation;
      public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

      internal BindUnit(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
        this.computation = computation;
        this.binder      = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
        return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
      }
    }

    /// <summary>
    /// Narrows a function over any Stream to one over a subtype TStream, so a general writer can go
    /// where a more specific stream type is expected; Invoke relies on the implicit upcast.
    /// </summary>
    internal sealed class StreamFuncAdapter<TStream> 
      : FSharpFunc<TStream, FSharpAsync<Unit>> where TStream : Stream
    {
      public FSharpFunc<Stream, FSharpAsync<Unit>> streamFn;

      internal StreamFuncAdapter(FSharpFunc<Stream, FSharpAsync<Unit>> streamFn) {
        this.streamFn = streamFn;
      }

      public override FSharpAsync<Unit> Invoke(TStream stream) {
        return streamFn.Invoke(stream);
      }
    }

    /// <summary>
    /// Same behaviour as UnitReturn: finishes at once with the unit value.
    /// </summary>
    internal sealed class UnitSuccess 
      : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      internal UnitSuccess() {
      }

      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
        return ctxt.OnSuccess(null);
      }
    }

    /// <summary>
    /// Like BodyWriteCompletion, it ignores its input and yields a finished unit async.
    /// </summary>
    internal sealed class StreamWriteCompletion 
      : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      internal StreamWriteCompletion() {
      }

      public override FSharpAsync<Unit> Invoke(Unit unit) {
        return AsyncPrimitives.MakeAsync<Unit>(new UnitSuccess());
      }
    }

    /// <summary>
    /// Has the same body as BindUnit: run computation, then binder with its unit result.
    /// </summary>
    internal sealed class BindUnitSequence 
      : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      public FSharpAsync<Unit>                   computation;
      public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

      internal BindUnitSequence(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
        this.computation = computation;
        this.binder      = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
        return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
      }
    }

    /// <summary>
    /// Completes with a stored Result, which can be either Ok or Error; it does not look inside.
    /// </summary>
    internal sealed class ResultReturn<TResult> 
      : FSharpFunc<AsyncActivation<Result<TResult, Exception>>, AsyncReturn>
    {
      public Result<TResult, Exception> value;

      internal ResultReturn(Result<TResult, Exception> value) {
        this.value = value;
      }

      public override AsyncReturn Invoke(AsyncActivation<Result<TResult, Exception>> ctxt) {
        return ctxt.OnSuccess(value);
      }
    }

    internal sealed class ResultOkAsync<TResult> 
      : FSharpFunc<TResult, FSharpAsync<Result<TResult, Exception>>>
    {
      internal ResultOkAsync() {
      }

      /// <summary>
      /// Always builds Ok; Error results do not come from this closure.
      /// </summary>
      public override FSharpAsync<Result<TResult, Exception>> Invoke(TResult response) {
        var ok = Result<TResult, Exception>.NewOk(response);
        return AsyncPrimitives.MakeAsync<Result<TResult, Exception>>(new ResultReturn<TResult>(ok));
      }
    }

    /// <summary>
    /// Runs a plain async that produces a TResult, then hands the value to a binder that returns an
    /// async Result. Paired with ResultOkAsync, it lifts an async value into an async Result.
    /// </summary>
    internal sealed class BindAsyncActivation<TResult> 
      : FSharpFunc<AsyncActivation<Result<TResult, Exception>>, AsyncReturn>
    {
      public FSharpAsync<TResult>                                              computation;
      public FSharpFunc<TResult, FSharpAsync<Result<TResult, Exception>>>      binder;

      internal BindAsyncActivation(FSharpAsync<TResult> computation, FSharpFunc<TResult, FSharpAsync<Result<TResult, Exception>>> binder) {
        this.computation = computation;
        this.binder      = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<Result<TResult, Exception>> ctxt) {
        return AsyncPrimitives.Bind<Result<TResult, Exception>, TResult>(ctxt, computation, binder);
      }
    }

    internal sealed partial class ResponseResultMapper<TResponse, TResult> 
      : FSharpFunc<TResponse, FSharpAsync<Result<TResult, Exception>>>
    {
      /// <summary>
      /// Converts a transport response into the caller's result type asynchronously.
      /// </summary>
      public FSharpFunc<TResponse, FSharpAsync<TResult>> fromWebResponse;
    }

  }

}
