/*
 * Wraps window elements as NetOffice Window and DocumentWindow proxies. Candidates are picked by
 * cached class name. The chosen element's native handle is turned into an accessible object by
 * AutomationNativeStatic, and that object is passed to the given proxy constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UIAutomationClient;
using LanguageExt;
using Elvera.Utils.Automation.Accessible2;
using NetOffice.WordApi;
using NetOffice.PowerPointApi;

namespace Elvera.Utils.Automation.UIAutomation
{
  public static class OfficeApplicationLookupExtension
  {
    private const string _wordWindowClassName = "_WwG";
    private const string _pptWindowClassName = "mdiClass";
    private const string _wordExecutableString = "winword.exe";
    private const string _outlookExecutableString = "outlook.exe";
    private static readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Any exception is logged and gives null, so callers must handle a null proxy.
    /// </summary>
    private static TProxy CreateActiveWindowProxy<TProxy>(IUIAutomationElement windowElement, Func<object, TProxy> proxyCtor) where TProxy : class
    {
      try
      {
        // Using non AccessibleObjectFromWindow as the Window Element may not always be the Window
        var activeWindowAccessibleObject = AutomationNativeStatic.AccessibleObjectFromHWindow(windowElement.CachedNativeWindowHandle);
        return proxyCtor(activeWindowAccessibleObject);
      }
      catch (Exception e)
      {
        _logger.Error(e, "Failed to fetch active Office window");
        return default;
      }
    }
    
    /// <summary>
    /// Looks for a candidate with cached class "_WwG" only when the executable name equals
    /// "winword.exe" or "outlook.exe"; any other name, or no such candidate, gives None.
    /// </summary>
    public static Option<Window> CreateActiveWordWindowProxy(IEnumerable<IUIAutomationElement> windowCandidates, string elementInfoExecutableName)
    {
      if (IsWinWord(elementInfoExecutableName) || IsOutlook(elementInfoExecutableName))
      {
        var window = windowCandidates.FirstOrDefault(x => x.CachedClassName == _wordWindowClassName);
        if (window == null)
        {
          return Option<Window>.None;
        }
        return CreateActiveWindowProxy(window, x => new Window(null, x));
      }

      return Option<Window>.None;
    }

    public static IUIAutomationElement FindPowerPointPaneElement(IEnumerable<IUIAutomationElement> elementParents)
    {
      // Null when no element has cached class "mdiClass".
      return elementParents.FirstOrDefault(x => x.CachedClassName == _pptWindowClassName);
    }

    /// <summary>
    /// Returns null if creating the proxy fails.
    /// </summary>
    public static DocumentWindow GetActivePowerPointWindowProxy(IUIAutomationElement windowElement)
    {
      return CreateActiveWindowProxy(windowElement, x => new DocumentWindow(null, x));
    }

    /// <summary>
    /// Ordinal, case-sensitive comparison: "WINWORD.EXE" does not match.
    /// </summary>
    public static bool IsWinWord(string runningProcessName) => runningProcessName == _wordExecutableString;

    public static bool IsOutlook(string runningProcessName) => runningProcessName == _outlookExecutableString;
  }
}
