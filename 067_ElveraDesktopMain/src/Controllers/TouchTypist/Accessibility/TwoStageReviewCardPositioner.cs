using System.Windows;

namespace Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility
{
    /// <summary>
    /// Puts the card under the field's left edge, or above it when the field reaches the bottom of
    /// the work area.
    /// </summary>
    public class TwoStageReviewCardPositioner : ITwoStageReviewCardPositioner
    {
        private const double CardWidth = 400;
        private const double CardHeight = 220;

        private readonly Rect _workArea;

        public TwoStageReviewCardPositioner(Rect workArea)
        {
            _workArea = workArea;
        }

        public TwoStageReviewCardPosition PositionTwoStageReviewCard(Rect fieldFrameInPixels)
        {
            if (fieldFrameInPixels.IsEmpty)
            {
                return TwoStageReviewCardPosition.Empty;
            }

            if (fieldFrameInPixels.Bottom + CardHeight <= _workArea.Bottom)
            {
                return new TwoStageReviewCardPosition(new Rect(fieldFrameInPixels.Left, fieldFrameInPixels.Bottom, CardWidth, CardHeight),
                    HorizontalAnchoringEdge.Left, VerticalAnchoringEdge.Top);
            }

            return new TwoStageReviewCardPosition(new Rect(fieldFrameInPixels.Left, fieldFrameInPixels.Top - CardHeight, CardWidth, CardHeight),
                HorizontalAnchoringEdge.Left, VerticalAnchoringEdge.Bottom);
        }
    }
}
