namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// Desktop: a desktop app's field; Webapp: a field on a web site.
    /// </summary>
    public enum LocationType
    {
        Desktop,
        Webapp
    }
}
