// Reads application/x-www-form-urlencoded text (a form body or a query string) into its fields.
using System;
using System.Collections.Generic;

namespace TrackingServer
{
    public static class FormFields
    {
        public static IDictionary<string, string> Parse(string text)
        {
            var fields = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (var part in (text ?? "").TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var eq = part.IndexOf('=');
                var name = eq < 0 ? part : part.Substring(0, eq);
                var value = eq < 0 ? "" : part.Substring(eq + 1);
                fields[Decode(name)] = Decode(value);
            }
            return fields;
        }

        private static string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));
    }
}
