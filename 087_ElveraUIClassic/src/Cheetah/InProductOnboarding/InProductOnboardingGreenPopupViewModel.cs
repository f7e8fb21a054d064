using System.Windows;
using System.Windows.Controls.Primitives;

namespace Elvera.UI.Classic.Cheetah.InProductOnboarding
{
    /// <summary>
    /// A tip with a title and a description, pointing at one of the AI writing card's controls.
    /// </summary>
    public class InProductOnboardingGreenPopupViewModel : StepViewModelBase
    {
        public InProductOnboardingGreenPopupViewModel(InProductOnboardingStep step, FrameworkElement targetElement, PlacementMode placement, string title, string description)
            : base(step, targetElement, placement)
        {
            Title = title;
            Description = description;
        }

        public string Title { get; }

        public string Description { get; }
    }
}
