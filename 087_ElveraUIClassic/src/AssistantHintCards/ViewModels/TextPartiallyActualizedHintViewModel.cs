using Elvera.Desktop.Gnar;
using Elvera.UI.Classic.Common.AssistantHintCards.ViewModels;

namespace Elvera.UI.Classic.AssistantHintCards.ViewModels
{
  /// <summary>
  /// Hint card for a document that was only partly checked.
  /// </summary>
  public class TextPartiallyActualizedHintViewModel : AssistantHintViewModel
  {
    private readonly IBusinessMetricTracker _businessMetricTracker;

    /// <summary>Initializes a new instance of the <see cref="T:Elvera.UI.Classic.AssistantHintCards.ViewModels.TextPartiallyActualizedHintViewModel" /> class.</summary>
    /// <param name="limit">A text size limit.</param>
    /// <param name="limitDimension">A text size limit dimension (character, word).</param>
    /// <param name="applicationHint">A application-specific hint.</param>
    /// <param name="perParagraphMode">If the file is too long, Elvera activates paragraph mode so that it can still check the text in separate blocks within the file.</param>
    public TextPartiallyActualizedHintViewModel(
      int limit,
      string limitDimension,
      string applicationHint,
      bool perParagraphMode,
      IBusinessMetricTracker businessMetricTracker)
    {
      this._businessMetricTracker = businessMetricTracker;
      // The size-limit tooltip is shown only outside paragraph mode; in paragraph mode there is no
      // single limit to explain.
      this.IsTooltipVisible = !perParagraphMode;
      // In paragraph mode the fixed text ignores limit, limitDimension and applicationHint;
      // otherwise they fill format slots 0, 1 and 2 in that order, so the resource string must use
      // those indices.
      this.HintText = perParagraphMode ? Elvera.UI.Classic.Properties.Resources.Tooltip_TextPerParagpaphActualized_Text : string.Format(Elvera.UI.Classic.Properties.Resources.Tooltip_TextPartiallyActualized_Text, (object) limit, (object) limitDimension, (object) applicationHint);
    }

    public bool IsTooltipVisible { get; }

    public string HintText { get; }

    /// <summary>Invokes if hint is viewed by user.</summary>
    public override void AcknowledgeHintViewed()
    {
      // Records the close before the base handling runs; the false argument is passed unchanged to
      // the tracker.
      this._businessMetricTracker.LongDocumentNotificationClose(LongDocumentNotificationType.AssistantHint, false);
      base.AcknowledgeHintViewed();
    }
  }
}
