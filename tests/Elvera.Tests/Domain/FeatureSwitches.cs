using System;
using Elvera.Desktop.Features;

namespace Elvera.Tests
{
    /// <summary>
    /// Feature switches that a test sets.
    /// </summary>
    internal sealed class FeatureSwitches : IFeatureAvailabilityProvider
    {
        public event Action FeatureChanged;
        public void Raise() => FeatureChanged?.Invoke();

        public bool IsNewUpgradeCardsEnabled { get; set; }
        public bool PeekIsUnifiedUpgradeCard { get; set; }

        public bool ArePerformanceMetricsLabelsEnabled { get; set; }
        public bool AreSignalingVBarsEnabled { get; set; }
        public bool ForceInProductOnboarding { get; set; }
        public bool IsAnyTouchTypistExperimentEnabled { get; set; }
        public bool IsAnyTouchTypistGateEnabled { get; set; }
        public bool IsAutocorrectEnabled { get; set; }
        public bool IsCheetahExampleAssetOnboardingPopupEnabled { get; set; }
        public bool IsCheetahInlinePinVisible { get; set; }
        public bool IsCheetahSmallOnboardingPopupEnabled { get; set; }
        public bool IsControlledRestartEnabled { get; set; }
        public bool IsExtraAccessibilityKeyboardShortcutsEnabled { get; set; }
        public bool IsForceShutdownAfterExceptionEnabled { get; set; }
        public bool IsG2VBarsInternalEnabled { get; set; }
        public bool IsGButtonMergedEnabled { get; set; }
        public bool IsGgoInsertThroughApplyPipelineEnabled { get; set; }
        public bool IsGhostProtocolEnabled { get; set; }
        public bool IsKhInGgoEnabled { get; set; }
        public bool IsOnboardingSurveyExperimentEnabled { get; set; }
        public bool IsRestartAfterExceptionEnabled { get; set; }
        public bool IsSduiFeedEnabled { get; set; }
        public bool IsSelectionVBarsOnboardingEnabled { get; set; }
        public bool IsTouchTypistAccessibilityExperienceEnabled { get; set; }
        public bool IsUpdateFailoverEnabled { get; set; }
        public bool IsUpgradeLinkWithOneTimeTokenEnabled { get; set; }
        public bool IsVBarFeedbackEnabled { get; set; }
        public bool IsVBarsAccessibilityEnabled { get; set; }
        public bool IsVBarsInlineActionLayoutEnabled { get; set; }
        public bool IsVBarsMonetizationFairLockedUI { get; set; }
        public bool IsVBarsOnboardingFixEnabled { get; set; }
        public bool IsWebOnboardingEnabled { get; set; }
        public bool IsWebViewEditSessionEnabled { get; set; }
        public bool IsWebViewElveraGoEnabled { get; set; }
        public bool IsWebViewScalingEnabled { get; set; }
        public IExperimentTreatmentDetails G2VBarsTreatment { get; set; }
        public IExperimentTreatmentDetails G2VBarsInternalTreatment { get; set; }
    }
}
