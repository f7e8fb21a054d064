using Elvera.Utils;
using LanguageExt;

namespace Elvera.Desktop.Core
{
    /// <summary>
    /// The app's own settings that the onboarding reads.
    /// </summary>
    public interface ICoreSettingsProvider
    {
        /// <summary>
        /// The onboarding the experiment chose; empty until the experiment has answered.
        /// </summary>
        Option<OnboardingType> ExperimentationOnboardingType { get; }

        bool IsWebView2Installed { get; }

        /// <summary>
        /// When on, the highlights' drawing is written to the log in detail.
        /// </summary>
        bool EnableHighlightsExtraLogging { get; set; }
    }
}
