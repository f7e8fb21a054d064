/*
 * Describes where a review card sits: its frame rectangle plus the horizontal and vertical edges
 * it is anchored to, all fixed at construction.
 */
using System.Windows;

namespace Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility
{
    // A readonly struct that contains card frame and anchoring edges
    public readonly struct TwoStageReviewCardPosition
    {
        public TwoStageReviewCardPosition(Rect cardFrame, HorizontalAnchoringEdge horizontalAnchoringEdge, VerticalAnchoringEdge verticalAnchoringEdge)
        {
            CardFrame = cardFrame;
            HorizontalAnchoringEdge = horizontalAnchoringEdge;
            VerticalAnchoringEdge = verticalAnchoringEdge;
        }

        public Rect CardFrame { get; }
        public HorizontalAnchoringEdge HorizontalAnchoringEdge { get; }
        public VerticalAnchoringEdge VerticalAnchoringEdge { get; }
        /// <summary>
        /// Pairs Rect.Empty with None on both edges, a value with no frame and no anchoring.
        /// </summary>
        public static TwoStageReviewCardPosition Empty { get; } = new TwoStageReviewCardPosition(System.Windows.Rect.Empty, HorizontalAnchoringEdge.None, VerticalAnchoringEdge.None);
    }
}
