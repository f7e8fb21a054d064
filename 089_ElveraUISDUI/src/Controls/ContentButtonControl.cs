using System.Windows.Controls;

namespace Elvera.UI.SDUI.Controls
{
    /// <summary>
    /// The button generated for a document's button content.
    /// </summary>
    public class ContentButtonControl : Button
    {
    }
}
