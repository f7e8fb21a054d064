using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation
{
    /// <summary>
    /// The UI Automation property ids the context extractors cache, as an enum.
    /// </summary>
    public enum UIAutomationPropertyIds
    {
        ControlType = UIA_PropertyIds.UIA_ControlTypePropertyId,
        LocalizedControlType = UIA_PropertyIds.UIA_LocalizedControlTypePropertyId,
        Name = UIA_PropertyIds.UIA_NamePropertyId,
        ClassName = UIA_PropertyIds.UIA_ClassNamePropertyId,
        ValueValue = UIA_PropertyIds.UIA_ValueValuePropertyId
    }
}
