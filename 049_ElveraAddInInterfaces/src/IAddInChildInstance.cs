/*
 * Per-document, per-window add-in instance built by IAddInChildInstanceFactory. It owns the task
 * pane, root view model, checking settings and document processor, and exposes observables for
 * free-report checks and the protection check. InitSidebar sets up its sidebar, a pair of calls
 * enables and disables conflicting Office functions, and Shutdown tears it down.
 */
using Elvera.Api.Data;
using Elvera.Batteries;
using System;
using NetOffice.WordApi;

namespace Elvera.AddIn.Interfaces
{
  public interface IAddInChildInstance
  {
    IRootViewModel RootViewModel { get; }

    IElveraTaskPane TaskPane { get; }

    IOfficeWindow OfficeWindow { get; }

    IObservableProperty<ICheckingSettings> CheckingSettings { get; }

    IObservableProperty<IDocumentProcessor> DocumentProcessor { get; }

    IObservable<FreeReportCheckResult> EnableButtonBadgeTextCheck { get; }

    IObservable<FreeReportCheckResult> FreeReportTextCheck { get; }

    IObservableProperty<bool?> IsAzureProtectedCheck { get; }

    IDocumentTextExtractor DocumentTextExtractor { get; }

    IDocumentValidator DocumentValidator { get; }

    IDocumentSpecificTrackingClient DocumentTracking { get; }

    void InitSidebar();

    void EnableConflictingOfficeFunctions();

    void DisableConflictingOfficeFunctions();

    void Shutdown();
  }
}
