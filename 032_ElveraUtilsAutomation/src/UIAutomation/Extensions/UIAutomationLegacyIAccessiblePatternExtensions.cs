/*
 * Obtains IAccessible2 from the IAccessible behind a UIA LegacyIAccessible pattern by querying it
 * as a COM service provider. Every failure path logs at debug level and yields null.
 */
using System;
using Elvera.Utils.Automation.Accessible2;
using Elvera.Utils.Automation.Accessible2.Interfaces;
using IAccessible2Lib;
using NLog;
using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation.Extensions
{
  public static class UIAutomationLegacyIAccessiblePatternExtensions
  {
    private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// executableName is used only in log messages.
    /// </summary>
    public static IAccessible2 GetIAccessible2(this IUIAutomationLegacyIAccessiblePattern legacyAccessiblePattern, string executableName)
    {
        try
        {
            if (legacyAccessiblePattern.GetIAccessible() is IComServiceProvider comServiceProvider)
            {
                // Locals are needed because QueryService takes both ids by ref; the IAccessible2
                // id is passed as both the service and the interface id.
                var serviceId = AutomationIdentifiers.IID_IAccessible2;
                var interfaceId = AutomationIdentifiers.IID_IAccessible2;
                comServiceProvider.QueryService(ref serviceId, ref interfaceId, out object accessibleObject);

                // Null if the returned object does not implement IAccessible2.
                return accessibleObject as IAccessible2;
            }
            else
            {
                _logger.Debug("IAccessible2 Query. IAccessible is not IComServiceProvider. Executable name: " + executableName);
            }
        }
        catch (Exception e)
        {
            _logger.Debug(e, "IAccessible2 Query. Failed. Executable name: " + executableName);
        }

        return null;
    }
  }
}
