namespace Elvera.Tracking.Gnar
{
    /// <summary>What a measured add-in event is about; its camel-cased name starts the Gnar event's name (see OfficeAddinGnar).</summary>
    public enum ObjectType
    {
        Addin,
        User,
        Alert,
        SubAlert,
        SidebarControl,
        EnableElvera,
        Roundtrip
    }
}
