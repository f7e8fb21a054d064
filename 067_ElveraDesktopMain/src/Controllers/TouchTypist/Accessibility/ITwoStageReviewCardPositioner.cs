using System.Windows;

namespace Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility
{
    public interface ITwoStageReviewCardPositioner
    {
        /// <summary>
        /// Places the card beside the attached field, whose frame on the screen is given.
        /// </summary>
        TwoStageReviewCardPosition PositionTwoStageReviewCard(Rect fieldFrameInPixels);
    }
}
