/*
 * Decides from the UI Automation tree whether a toolbar whose help text contains "Elvera" is shown
 * in a window, and picks the window element from a list of ancestors. The constructor builds the
 * conditions once. The toolbar condition finds that toolbar, and the first-element condition
 * matches either the toolbar or a pane named MsoDockLeft or MsoDockRight.
 * IsOfficeAddInPresentByWindow searches a window's direct children; on a dock pane it calls
 * IsOfficeAddInPresentByMsoDock, which searches that pane's children for the toolbar. Each public
 * method catches exceptions and returns false or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.Utils.Automation.UIAutomation.Extensions;
using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation
{
  public class OfficeAddInLookup
  {
    private const string _wordWindowClassName = "OpusApp";
    private const string _outlookWindowClassName = "rctrl_renwnd32";
    private const string _classMsoDockLeft = "MsoDockLeft";
    private const string _classMsoDockRight = "MsoDockRight";
    private const string _classMsoCommandBar = "MsoCommandBar";
    private const string _helpTextToolbar = "Elvera";

    private static readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

    private readonly IUIAutomationCondition _findOfficeAddInFirstElementCondition;
    private readonly IUIAutomationCacheRequest _findOfficeAddInFirstElementCacheRequest;
    private readonly IUIAutomationCondition _findOfficeAddInToolbarCondition;

    public OfficeAddInLookup(IUIAutomation client)
    {
      // Only ControlType is cached, which is all IsOfficeAddInPresentByWindow reads from the found
      // child.
      _findOfficeAddInFirstElementCacheRequest = client
        .CreateCacheRequest()
        .AddProperties
        (
          UIA_PropertyIds.UIA_ControlTypePropertyId
        );

      // All three parts must hold. Control type and class name must match exactly, but help text
      // only needs to contain "Elvera".
      _findOfficeAddInToolbarCondition =
        client.CreateAndCondition(
          client.CreateAndCondition(
            client.CreatePropertyCondition(
              UIA_PropertyIds.UIA_ControlTypePropertyId,
              UIA_ControlTypeIds.UIA_ToolBarControlTypeId
            ),
            client.CreatePropertyCondition(
              UIA_PropertyIds.UIA_ClassNamePropertyId,
              _classMsoCommandBar
            )
          ),
          client.CreatePropertyConditionEx(
            UIA_PropertyIds.UIA_HelpTextPropertyId,
            _helpTextToolbar,
            PropertyConditionFlags.PropertyConditionFlags_MatchSubstring
          )
        );

      // The dock constants are compared with the Name property, not the class name.
      _findOfficeAddInFirstElementCondition =
        client.CreateOrCondition(
          client.CreateAndCondition(
            client.CreatePropertyCondition(
              UIA_PropertyIds.UIA_ControlTypePropertyId,
              UIA_ControlTypeIds.UIA_PaneControlTypeId
            ),
            client.CreateOrCondition(
              client.CreatePropertyCondition(
                UIA_PropertyIds.UIA_NamePropertyId,
                _classMsoDockLeft
              ),
              client.CreatePropertyCondition(
                UIA_PropertyIds.UIA_NamePropertyId,
                _classMsoDockRight
              )
            )
          ),
          _findOfficeAddInToolbarCondition
        );
    }

    public bool IsOfficeAddInPresentByWindow(IUIAutomationElement windowElement)
    {
      _logger.Debug($"Office Add-in Pane. By Window. Checking");

      try
      {
        // Only the first matching direct child is examined; its cached ControlType tells which
        // branch of the condition matched.
        var childElement = windowElement.FindFirstBuildCache(TreeScope.TreeScope_Children,
            _findOfficeAddInFirstElementCondition, _findOfficeAddInFirstElementCacheRequest);
        if (childElement == null)
        {
          _logger.Debug($"Office Add-in Pane. By Window. Child element not found. Return false.");
          // Child element not found by the condition
          // this means that Office Add-In is hidden, return false
          return false;
        }

        // A pane means a dock matched and the toolbar must still be found inside it; otherwise the
        // child is the toolbar itself and the add-in is present.
        if (childElement.CachedControlType == UIA_ControlTypeIds.UIA_PaneControlTypeId)
        {
          return IsOfficeAddInPresentByMsoDock(childElement);
        }

        return true;
      }
      catch (Exception e)
      {
        _logger.Warn(e, $"Office Add-in Pane. By Window.  Error. Return false.");
        return false;
      }
    }

    public bool IsOfficeAddInPresentByMsoDock(IUIAutomationElement msoDockElement)
    {
      _logger.Debug($"Office Add-in Pane. By MsoDock. Checking");

      try
      {
        // Searches only direct children of the dock; nothing is cached because only null is
        // checked.
        var toolbar = msoDockElement.FindFirst(TreeScope.TreeScope_Children, _findOfficeAddInToolbarCondition);
        if (toolbar == null)
        {
          _logger.Debug($"Office Add-in Pane. By MsoDock. Toolbar not found. Return false.");
          // Toolbar isn't found with the condition
          // this means that Office Add-In is hidden, return false
          return false;
        }

        return true;
      }
      catch (Exception e) {
        _logger.Warn(e, $"Office Add-in Pane. By MsoDock.  Error. Return false.");
        return false;
      }
    }

    /// <summary>
    /// Each parent needs ClassName and ControlType in its cache because the predicate reads cached
    /// values; an error reading them yields null, as does a list with no match.
    /// </summary>
    public IUIAutomationElement FindWindowParentElement(List<IUIAutomationElement> parents)
    {
      try
      {
        return parents.FirstOrDefault(x => IsParentWindowElement(x.CachedClassName, x.CachedControlType));
      }
      catch (Exception e)
      {
        _logger.Warn(e, $"Find Window Parent Element. Error. Return null.");
        return null;
      }
    }

    private bool IsParentWindowElement(string className, int controlType)
    {
      // Example: class "OpusApp" with window control type matches; the same class on a pane does
      // not.
      return (className == _wordWindowClassName || className == _outlookWindowClassName) && controlType == UIA_ControlTypeIds.UIA_WindowControlTypeId;
    }
  }
}
