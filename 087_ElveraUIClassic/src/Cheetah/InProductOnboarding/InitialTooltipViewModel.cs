using System.Windows;
using System.Windows.Controls.Primitives;

namespace Elvera.UI.Classic.Cheetah.InProductOnboarding
{
    /// <summary>
    /// The first AI writing tip: what the feature does, and a link opened in the user's preferred
    /// browser.
    /// </summary>
    public class InitialTooltipViewModel : StepViewModelBase
    {
        public InitialTooltipViewModel(InProductOnboardingStep step, FrameworkElement targetElement, PlacementMode placement, string preferredBrowser)
            : base(step, targetElement, placement)
        {
            PreferredBrowser = preferredBrowser;
        }

        public string PreferredBrowser { get; }
    }
}
