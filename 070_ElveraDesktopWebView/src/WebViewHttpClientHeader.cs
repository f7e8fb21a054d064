namespace Elvera.Desktop.WebView
{
    public class WebViewHttpClientHeader
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
