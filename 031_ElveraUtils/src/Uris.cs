/*
 * Parses a string into an Option<Uri>, giving None rather than throwing when parsing fails.
 */
using System;
using LanguageExt;

namespace Elvera.Utils
{
    public static class Uris
    {
        public static Option<Uri> TryCreate(string possibleUri, UriKind kind)
        {
            Uri uri;
            // Null or empty input yields None without attempting a parse.
            if (!string.IsNullOrEmpty(possibleUri) && Uri.TryCreate(possibleUri, kind, out uri))
            {
                return Option<Uri>.Some(uri);
            }
            return Option<Uri>.None;
        }
    }
}
