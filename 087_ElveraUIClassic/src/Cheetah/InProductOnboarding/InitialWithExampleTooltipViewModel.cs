using System.Windows;
using System.Windows.Controls.Primitives;

namespace Elvera.UI.Classic.Cheetah.InProductOnboarding
{
    /// <summary>
    /// The first AI writing tip with an example of its use.
    /// </summary>
    public class InitialWithExampleTooltipViewModel : InitialTooltipViewModel
    {
        public InitialWithExampleTooltipViewModel(InProductOnboardingStep step, FrameworkElement targetElement, PlacementMode placement, string preferredBrowser)
            : base(step, targetElement, placement, preferredBrowser)
        {
        }
    }
}
