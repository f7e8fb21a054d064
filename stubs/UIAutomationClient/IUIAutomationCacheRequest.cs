// Stand-in for the Windows host API: UI Automation's COM interop (UIAutomationClient), which this
// machine lacks; the members the desktop app calls, served by UIAutomationClient.StandIn.
namespace UIAutomationClient
{
    /// <summary>
    /// The properties and patterns to fetch with an element. An id that UI Automation does not
    /// know is refused.
    /// </summary>
    public interface IUIAutomationCacheRequest
    {
        void AddProperty(int propertyId);

        void AddPattern(int patternId);
    }
}
