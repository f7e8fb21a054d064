using System.Windows;
using System.Windows.Controls.Primitives;

namespace Elvera.UI.Classic.Cheetah.InProductOnboarding
{
    /// <summary>
    /// The first AI writing tip in its small popup.
    /// </summary>
    public class InitialSmallTooltipViewModel : InitialTooltipViewModel
    {
        public InitialSmallTooltipViewModel(InProductOnboardingStep step, FrameworkElement targetElement, PlacementMode placement, string preferredBrowser)
            : base(step, targetElement, placement, preferredBrowser)
        {
        }
    }
}
