using System.Windows.Controls;

namespace Elvera.UI.SDUI.Controls
{
    /// <summary>
    /// Holds the element generated for a component that has an id, so the feed can swap what it
    /// shows when the server replaces that component.
    /// </summary>
    public class ContentViewStackControl : ContentControl
    {
    }
}
