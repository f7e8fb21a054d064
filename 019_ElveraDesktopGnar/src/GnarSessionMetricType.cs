/*
 * Lists the session metrics that the tracker builds one counter and one reported metric for, named
 * WindowsExtension_Session_ followed by the member name.
 */
using System.Diagnostics.CodeAnalysis;

namespace Elvera.Desktop.Gnar
{
    public enum GnarSessionMetricType
    {
        /// <summary>
        /// Reported as a histogram, like FinalTextLength; every other member is reported as a
        /// counter.
        /// </summary>
        TypedCharsCount,
        OutOfSyncCount,
        AlertsShownInline,
        AlertsAcceptedInline,
        AlertsIgnoredInline,
        AlertsAcceptedRevision,
        AlertsIgnoredRevision,
        EmotionsShown,
        /// <summary>
        /// The reported name uses this singular spelling, although the tracker's property is called
        /// EmotionsClicked.
        /// </summary>
        EmotionClicked,
        FinalTextLength,
        AutocorrectTriggered,
        AutocorrectReverted,
        AutocorrectPopupsShown,
        KeyTakeawayHeatmapTextEdited,
        AlertTextCorruptionCount,
        SnippetTextCorruptionCount,
        FreePremiumAlertsAvailable
    }
}
