using Elvera.Desktop.Attachment.Focus;

namespace Elvera.Desktop.Attachment.BlockList
{
    /// <summary>
    /// The scope a per-application setting is kept for: the domain in a browser, else the
    /// executable.
    /// </summary>
    public sealed record ScopeKey(string ExecutableName, string Domain)
    {
        public static ScopeKey FromElementInfo(IElementInfo elementInfo) =>
            elementInfo.Domain != null
                ? new ScopeKey(null, elementInfo.Domain)
                : new ScopeKey(elementInfo.ExecutableName, null);
    }
}
