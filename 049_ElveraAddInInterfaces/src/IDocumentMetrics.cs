/*
 * Hands out metric objects for sidebar and alert actions. Most members return an ISingleMetric per
 * action. EnableElveraClick instead returns an IMetric3, whose Start yields an IMeasurable2.
 * Roundtrip and OpenDocumentMetrics expose separate metric groups.
 */
namespace Elvera.AddIn.Interfaces
{
    public interface IDocumentMetrics
    {
        ISingleMetric InitSidebarControl();

        ISingleMetric AlertShowNext();
        ISingleMetric SubAlertShowNext();

        ISingleMetric AlertShowPrev();
        ISingleMetric SubAlertShowPrev();
        ISingleMetric AlertFocus();
        ISingleMetric AlertApply();
        ISingleMetric AlertIgnore();
        ISingleMetric AlertAddToDictionary();
        ISingleMetric AlertUndo();
        IMetric3 EnableElveraClick();
        IRoundtripMetrics Roundtrip { get; }
        IOpenDocumentMetrics OpenDocumentMetrics { get; }
    }
}
