/*
 * Holds the single onboarding step being displayed; showing a step replaces any previous one, and
 * closing clears it.
 */
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.Cheetah.InProductOnboarding
{
    /// onboarding view-model
    public class InProductOnboardingViewModel : ViewModelBase
    {
        private StepViewModelBase _contentViewModel;

        public StepViewModelBase ContentViewModel
        {
            get => _contentViewModel;
            // The setter is private, so only ShowStep and CloseStep change it; null means no step
            // is shown.
            private set => SetProperty(ref _contentViewModel, value);
        }

        public void ShowStep(StepViewModelBase contentViewModel)
        {
            ContentViewModel = contentViewModel;
        }

        public void CloseStep()
        {
            ContentViewModel = null;
        }
    }
}
