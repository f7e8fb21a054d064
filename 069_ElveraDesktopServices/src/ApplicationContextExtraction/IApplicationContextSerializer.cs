using Elvera.Client.WebUI;
using Elvera.Utils.Automation.UIAutomation;
using Elvera.Env.Utils.ComObject;
using Elvera.Utils;
using Elvera.WebUI.ConnectorHostShared;
using UIAutomationClient;
using static System.Text.Json.JsonSerializer;

namespace Elvera.Desktop.Services.ApplicationContextExtraction
{
    /// <summary>
    /// Interface for serializing UI automation element trees into ApplicationContext format.
    /// </summary>
    public interface IApplicationContextSerializer
    {
        /// <summary>
        /// Serializes an element tree starting from the root element.
        /// </summary>
        string SerializeElementTree(IUIAutomationElement rootElement);
    }
}
