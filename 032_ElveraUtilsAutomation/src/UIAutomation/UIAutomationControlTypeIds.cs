using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation
{
    /// <summary>
    /// The UI Automation control type ids the context extractors look for, as an enum.
    /// </summary>
    public enum UIAutomationControlTypeIds
    {
        UIA_DocumentControlTypeId = UIA_ControlTypeIds.UIA_DocumentControlTypeId,
        UIA_WindowControlTypeId = UIA_ControlTypeIds.UIA_WindowControlTypeId,
        UIA_PaneControlTypeId = UIA_ControlTypeIds.UIA_PaneControlTypeId
    }
}
