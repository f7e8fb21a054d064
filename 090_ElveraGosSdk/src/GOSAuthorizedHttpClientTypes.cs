using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using LanguageExt;

namespace Elvera.Gos.Sdk
{
    public static partial class GOSAuthorizedHttpClientTypes
    {
        public class Header
        {
            public Header(string name, string value)
            {
                Name = name;
                Value = value;
            }

            public string Name { get; private set; }

            public string Value { get; private set; }
        }

        public class Request
        {
            public Request(Method method, string url, Header[] headers, Option<string> body)
            {
                Method = method;
                Url = url;
                Headers = headers;
                Body = body;
            }

            public Method Method { get; private set; }

            public string Url { get; private set; }

            public Header[] Headers { get; private set; }

            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
            public Option<string> Body { get; private set; }
        }

        public class Response
        {
            public Response(int status, Header[] headers, string body)
            {
                Status = status;
                Headers = headers;
                Body = body;
            }

            public int Status { get; private set; }

            public Header[] Headers { get; private set; }

            public string Body { get; private set; }
        }
    }
}
