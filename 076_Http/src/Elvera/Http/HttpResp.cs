using System;
using System.Diagnostics;
using System.Net;
using Microsoft.FSharp.Core;

namespace Elvera.Http
{
    /// <summary>An answer: its body as text, its status, and the web response (for its cookies and headers).</summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class HttpResp
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string responseBody;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly HttpStatusCode statusCode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly HttpWebResponse webResponse;

        public HttpResp(string responseBody, HttpStatusCode statusCode, HttpWebResponse webResponse)
        {
            this.responseBody = responseBody;
            this.statusCode = statusCode;
            this.webResponse = webResponse;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string ResponseBody => responseBody;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public HttpStatusCode StatusCode => statusCode;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public HttpWebResponse WebResponse => webResponse;

        public bool IsOk200 => statusCode == HttpStatusCode.OK;
    }
}
