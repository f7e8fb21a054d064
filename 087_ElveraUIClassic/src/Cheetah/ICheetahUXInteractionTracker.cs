using Elvera.Domain.TextChecking.Cheetah.Models;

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

        void TrackEntryPointClicked(CheetahEntryPoint entryPoint);

        void TrackClose();

        void TrackVoiceOpen();

        void TrackVoiceOpenFromBanner();

        void TrackVoiceSkip();

        /// <summary>
        /// The user reported the context's text as offensive.
        /// </summary>
        void TrackOffensive(string contextId);

        void TrackCopy(string contextId);
    }
}
