using Elvera.SDUI.Core;

namespace Elvera.UI.SDUI
{
    /// <summary>
    /// Generates the WPF element of any document content; container factories call it for their
    /// children.
    /// </summary>
    public interface ISDUIContentControlProvider
    {
        SDUIGenerationContext GenerateContentControl(Content content);
    }
}
