namespace Elvera.Desktop.Gnar
{
    public enum BrowserType
    {
        Unknown,
        Chrome,
        Firefox,
        Edge
    }
}
