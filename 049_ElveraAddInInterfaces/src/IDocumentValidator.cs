/*
 * Answers yes-or-no questions about the current document: emptiness, size and checked-text
 * thresholds against subscription metrics, protection, opening state, task pane activity and
 * hanging. Size is asked both ways, through DocumentExceedsSizeThreshold and
 * DocumentDoesntExceedSizeThreshold.
 */
using Elvera.Api;
using Elvera.Api.Data;
using Elvera.AddIn.Interfaces.Loc;
using NetOffice.OfficeApi;
using NetOffice.WordApi;

namespace Elvera.AddIn.Interfaces
{
  public interface IDocumentValidator
  {
    bool AreVisibleParagraphsEmpty();

    bool DocumentExceedsCheckedTextThreshold(SubscriptionMetricsResponse metrics);

    bool DocumentDoesntExceedSizeThreshold();

    bool DocumentExceedsSizeThreshold();

    bool IsDocumentAllowed(SubscriptionMetricsResponse subMetricResponse);

    bool IsTextOptimized();

    bool IsForeignFileTab();

    bool IsDocumentErrorOccured(SubscriptionMetricsResponse metrics);

    bool IsProtectedForSaveDocument();

    bool IsProtected();

    bool IsDocumentOpened();

    bool IsDocumentOpenedByUserOnTime();

    bool IsActiveTaskPane();

    bool IsDocumentOpening();

    bool IsHanged();
  }
}
