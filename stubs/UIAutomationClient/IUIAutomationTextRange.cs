// Stand-in for the Windows host API: UI Automation's COM interop (UIAutomationClient), which this
// machine lacks; the members the desktop app calls, served by UIAutomationClient.StandIn.
namespace UIAutomationClient
{
    /// <summary>
    /// A span of an element's text between a start and an end endpoint.
    /// </summary>
    public interface IUIAutomationTextRange
    {
        IUIAutomationTextRange Clone();

        int CompareEndpoints(TextPatternRangeEndpoint srcEndPoint, IUIAutomationTextRange range, TextPatternRangeEndpoint targetEndPoint);

        string GetText(int maxLength);

        /// <summary>
        /// Left, top, width and height of each line the range covers, one after another.
        /// </summary>
        double[] GetBoundingRectangles();

        int MoveEndpointByUnit(TextPatternRangeEndpoint endpoint, TextUnit unit, int count);

        void MoveEndpointByRange(TextPatternRangeEndpoint srcEndPoint, IUIAutomationTextRange range, TextPatternRangeEndpoint targetEndPoint);

        /// <summary>
        /// Makes the range the field's selection (an empty one puts the caret).
        /// </summary>
        void Select();
    }
}
