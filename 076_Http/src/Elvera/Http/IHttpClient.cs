/*
 * Contract for sending a request asynchronously, with an optional timeout, into a result holding
 * either the response or the exception.
 */
using System;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Elvera.Batteries.Errors;

namespace Elvera.Http
{
    public interface IHttpClient
    {
        FSharpAsync<Result<HttpResp, Exception>> Send(HttpReq p0, FSharpOption<TimeSpan> p1);
    }
}
