using Elvera.Utils.NativeWorkerThread;
using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation;

/// <summary>
/// Provides unified access to UIAutomation
/// </summary>
public interface IAutomationContext
{
    /// <summary>
    /// Thread on which automation calls are meant to be made.
    /// </summary>
    IWorkerThread WorkerThread { get; }
    IUIAutomation Client { get; }
}
