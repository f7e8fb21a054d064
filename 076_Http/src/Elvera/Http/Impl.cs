using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Core;

namespace Elvera.Http
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Impl
    {
        /// <summary>name=value pairs joined by &amp;, both sides escaped (forms and queries).</summary>
        public static string urlEncode(IEnumerable<Tuple<string, string>> pairs)
        {
            return string.Join("&", pairs.Select(p => Uri.EscapeDataString(p.Item1) + "=" + Uri.EscapeDataString(p.Item2 ?? "")));
        }

        /// <summary>The address with the query pairs appended to any query it already has.</summary>
        public static Uri withQuery(Uri uri, IEnumerable<Tuple<string, string>> query)
        {
            var encoded = urlEncode(query);
            if (encoded.Length == 0)
            {
                return uri;
            }

            var builder = new UriBuilder(uri);
            builder.Query = builder.Query.Length > 1 ? builder.Query.Substring(1) + "&" + encoded : encoded;
            return builder.Uri;
        }
    }
}
