using System;

namespace Elvera.Desktop.WebView.ProtocolHandlers
{
    public class CapiSocketWebViewProtocolHandler
    {
        /// <summary>
        /// Turns the editor's text into the text the checking session knows and back, with the
        /// functions of the text sanitizer the caller holds.
        /// </summary>
        public class WebViewTextSanitizer
        {
            private readonly Func<string, string> _sanitize;
            private readonly Func<string, string> _unsanitize;

            public WebViewTextSanitizer(Func<string, string> sanitize, Func<string, string> unsanitize)
            {
                _sanitize = sanitize;
                _unsanitize = unsanitize;
            }

            public string Sanitize(string text) => _sanitize(text);

            public string Unsanitize(string text) => _unsanitize(text);
        }
    }
}
