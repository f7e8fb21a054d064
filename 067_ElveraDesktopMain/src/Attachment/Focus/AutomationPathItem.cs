namespace Elvera.Desktop.Attachment.Focus
{
    /// <summary>
    /// One element of an automation path.
    /// </summary>
    public sealed record AutomationPathItem(string ClassName, string Name);
}
