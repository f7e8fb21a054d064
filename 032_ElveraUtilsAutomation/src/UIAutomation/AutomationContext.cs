/*
 * Holds one process-wide UI Automation setup, built once by the static constructor on first use of
 * the type. It creates a dedicated MTA worker thread, then a CUIAutomation client created on that
 * thread, and a map from pattern interface types to UIA pattern ids.
 */
using System;
using UIAutomationClient;
using System.Collections.Generic;
using System.Threading;
using Elvera.Utils.NativeWorkerThread;

namespace Elvera.Utils.Automation.UIAutomation
{
  public sealed class AutomationContext
  {
    static AutomationContext()
    {
      WorkerThread = new WorkerThread(nameof(Elvera) + "." + nameof(Utils) + "." + nameof(Automation) + "." + nameof(AutomationContext), ApartmentState.MTA);

      PatternIdentifiers = new Dictionary<Type, int>()
      {
        { typeof(IUIAutomationTextPattern), UIA_PatternIds.UIA_TextPatternId },
        { typeof(IUIAutomationTextPattern2), UIA_PatternIds.UIA_TextPattern2Id },
        { typeof(IUIAutomationScrollPattern), UIA_PatternIds.UIA_ScrollPatternId },
        { typeof(IUIAutomationLegacyIAccessiblePattern), UIA_PatternIds.UIA_LegacyIAccessiblePatternId },
        { typeof(IUIAutomationValuePattern), UIA_PatternIds.UIA_ValuePatternId }
      };

      // Runs after WorkerThread is assigned because the client is created through it; ExecuteSync
      // waits, so Client is set before the constructor returns.
      Client = WorkerThread.ExecuteSync(() => (CUIAutomation)new CUIAutomationClass());
    }

    public static readonly IWorkerThread WorkerThread;
    public static readonly IUIAutomation Client;
    public static readonly Dictionary<Type, int> PatternIdentifiers;
  }
}
