using System;
using System.Net;

namespace Elvera.Http.ResponseHandling
{
    /// <summary>The error of an answer that is not the one that was expected (TryGetOk200 and a non-200).</summary>
    [Serializable]
    public class HttpStatusException : Exception
    {
        public HttpStatusException(HttpStatusCode statusCode, string responseBody)
            : base($"Unexpected HTTP status {(int)statusCode}: {responseBody}")
        {
            StatusCode = statusCode;
            ResponseBody = responseBody;
        }

        public HttpStatusCode StatusCode { get; }

        public string ResponseBody { get; }
    }
}
