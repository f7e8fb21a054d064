namespace Elvera.UI.Classic.Cheetah
{
    /// <summary>
    /// Records how the user interacts with the AI assistant's controls.
    /// </summary>
    public interface ICheetahUXInteractionTracker
    {
        void TrackUsageClick();

        void TrackUsageHover();

        void TrackOnboardingPopupShow();

        void TrackOnboardingPopupSkip();

        void TrackOnboardingPopupNext();

        void TrackOnboardingPromptTooltip();

        void TrackOnboardingReviewTextTooltip();

        void TrackOnboardingRewriteTooltip();

        void TrackOnboardingKhInGoTooltip();
    }
}
