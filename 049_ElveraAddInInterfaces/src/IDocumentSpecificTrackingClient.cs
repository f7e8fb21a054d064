/*
 * Per-document tracking client that ties a Word document to the tracking API. It starts and stops
 * checking and focuses alerts by selection or character position. It also opens alert menus,
 * handles snoozing and hiding, and sends replacement feedback. IsDocumentForTracking checks a
 * document against this client, and Connect and SetInactive control its activity.
 */
using System;
using Elvera.Api;
using Elvera.Api.Data;
using LanguageExt;
using NetOffice.OfficeApi;
using NetOffice.WordApi;

namespace Elvera.AddIn.Interfaces
{
  public interface IDocumentSpecificTrackingClient
  {
    Api.CommonApi.Tracking TrackingApi { get; }

    TrackingClientType ClientType { get; }

    Guid LoginToken { get; }

    Document TrackingDocument { get; }

    FocusAlertResult FocusAlert(AlertSelection alert);

    void FocusClosestAlert(int characterIndex);

    void SetSnoozeTime(TimeSpan? snoozeTime);

    void SetSnoozeStopTime(DateTimeOffset snoozeStopDate);

    void SetHideAlert(bool isHide);

    Option<IAlert> GetClosestToCursorAlert();

    bool IsDocumentForTracking(Document doc);

    void StartChecking();

    void Stop();

    void RunAlertCornerMenu(AlertSelection alert, IOfficeWindow officeWindow);

    void RunReplacementSuggestionsMenu(AlertSelection alert, IOfficeWindow officeWindow, int index);

    void SetInactive(bool toInactive);

    void SendReplacementFeedback(IAlert alert, ReplacementInfo replacementInfo, IDocumentProcessor docProc);

    void Connect();
  }
}
