/*
 * Pairs a UI Automation text range with one of its two endpoints, so endpoint operations read as
 * methods on one value. Compare returns a negative, zero or positive result for this endpoint
 * against the other. MoveTo moves this endpoint onto the other, and MoveBy shifts it by count text
 * units. Both change the stored range, so the start and end wrappers built over the same range see
 * each other's moves.
 */
using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation.Extensions
{
    public class TextRangeEndpoint
    {
        public TextRangeEndpoint(IUIAutomationTextRange range, TextPatternRangeEndpoint endpoint)
        {
            Range = range;
            Endpoint = endpoint;
        }

        public IUIAutomationTextRange Range { get; }

        public TextPatternRangeEndpoint Endpoint { get; }

        public int Compare(TextRangeEndpoint other)
        {
            return Range.CompareEndpoints(Endpoint, other.Range, other.Endpoint);
        }

        public void MoveTo(TextRangeEndpoint other)
        {
            Range.MoveEndpointByRange(Endpoint, other.Range, other.Endpoint);
        }

        public void MoveBy(TextUnit textUnit, int count)
        {
            Range.MoveEndpointByUnit(Endpoint, textUnit, count);
        }
    }
}
