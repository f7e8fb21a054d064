using System;
using LanguageExt;

namespace Elvera.Batteries
{
    public static class Uris
    {
        /// <summary>
        /// Some uri when text parses as a Uri of that kind; None otherwise, null text included.
        /// </summary>
        public static Option<Uri> TryCreate(string text, UriKind kind)
        {
            return Uri.TryCreate(text, kind, out Uri uri) ? Option<Uri>.Some(uri) : Option<Uri>.None;
        }
    }
}
