/*
 * Declares the onboarding controller's surface on top of IInProductOnboardingManager: a view model
 * property, an event for the Cheetah try-out action, state loading, Cheetah and Kh status setters,
 * a tracker setter, and a check-then-show pair for steps tied to a framework element.
 */
using System.Windows;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.Core.InProductOnboarding;
using Elvera.Domain.TextChecking.Cheetah;
using Elvera.UI.Classic.Cheetah.InProductOnboarding;
using Elvera.UI.Classic.Cheetah;

namespace Elvera.Desktop.Main.Controllers.InProductOnboarding;

public interface IInProductOnboardingController : IInProductOnboardingManager
{
    InProductOnboardingViewModel InProductOnboardingViewModel { get; }

    event Event OnCheetahTryOutClicked;

    void InitCheetahOnboardingState(bool useCompletedState = false);
    void SetCheetahStatus(bool isCheetahOn);

    void SetCheetahUXInteractionTracker(ICheetahUXInteractionTracker uxInteractionTracker);

    void ShowStep(InProductOnboardingStep step, FrameworkElement targetElement);
    bool CanShowStep(InProductOnboardingStep step);
    void SetKhStatus(bool isCheetahOn);
}
