namespace Elvera.SDUI.Core
{
    /// <summary>
    /// Package metadata: the schema version of the SDUI elements, reported to the web view at
    /// initialization.
    /// </summary>
    public static class Meta
    {
        public static string SchemaVersion => "1.0.0";
    }
}
