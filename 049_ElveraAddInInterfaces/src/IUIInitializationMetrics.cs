/*
 * Startup timing callbacks for add-in, application, button and document-processor init; the
 * button's show time is nullable.
 */
using Elvera.AddIn.Interfaces.Diagnostics;

namespace Elvera.AddIn.Interfaces
{
  public interface IUIInitializationMetrics
  {
    void OnAddinInited(LoadingTimeInfo loadingTimeInfo);
    void OnApplicationInited(int initTime);
    void OnStartingElveraButtonInited(int? showTime);
    void OnDocumentProcessorInited(int initTime, bool isOutlookInline, bool isAutoOpen);
  }
}
