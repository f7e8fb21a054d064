using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation
{
    /// <summary>
    /// The UI Automation pattern ids the context extractors read, as an enum.
    /// </summary>
    public enum UIAutomationPatternIds
    {
        Value = UIA_PatternIds.UIA_ValuePatternId
    }
}
