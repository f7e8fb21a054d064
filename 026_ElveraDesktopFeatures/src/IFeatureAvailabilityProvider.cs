using System;

namespace Elvera.Desktop.Features;

/// <summary>
/// The desktop app's feature switches, as the experiment treatments set them; FeatureChanged is
/// raised whenever treatments are reloaded, so readers re-read the switches they use.
/// </summary>
public interface IFeatureAvailabilityProvider
{
    event Action FeatureChanged;

    bool ArePerformanceMetricsLabelsEnabled { get; }
    bool AreSignalingVBarsEnabled { get; }
    bool ForceInProductOnboarding { get; }
    bool IsAnyTouchTypistExperimentEnabled { get; }
    bool IsAnyTouchTypistGateEnabled { get; }
    bool IsAutocorrectEnabled { get; }
    bool IsCheetahExampleAssetOnboardingPopupEnabled { get; }
    bool IsCheetahInlinePinVisible { get; }
    bool IsCheetahSmallOnboardingPopupEnabled { get; }
    bool IsControlledRestartEnabled { get; }
    bool IsExtraAccessibilityKeyboardShortcutsEnabled { get; }
    bool IsForceShutdownAfterExceptionEnabled { get; }
    bool IsG2VBarsInternalEnabled { get; }
    bool IsGButtonMergedEnabled { get; }
    bool IsGgoInsertThroughApplyPipelineEnabled { get; }
    bool IsGhostProtocolEnabled { get; }
    bool IsKhInGgoEnabled { get; }
    bool IsNewUpgradeCardsEnabled { get; }
    bool IsOnboardingSurveyExperimentEnabled { get; }
    bool IsRestartAfterExceptionEnabled { get; }
    bool IsSduiFeedEnabled { get; }
    bool IsSelectionVBarsOnboardingEnabled { get; }
    bool IsTouchTypistAccessibilityExperienceEnabled { get; }
    bool IsUpdateFailoverEnabled { get; }
    bool IsUpgradeLinkWithOneTimeTokenEnabled { get; }
    bool IsVBarFeedbackEnabled { get; }
    bool IsVBarsAccessibilityEnabled { get; }
    bool IsVBarsInlineActionLayoutEnabled { get; }
    bool IsVBarsMonetizationFairLockedUI { get; }
    bool IsVBarsOnboardingFixEnabled { get; }
    bool IsWebOnboardingEnabled { get; }
    bool IsWebViewEditSessionEnabled { get; }
    bool IsWebViewElveraGoEnabled { get; }
    bool IsWebViewScalingEnabled { get; }

    /// <summary>
    /// Reads the unified upgrade card switch without counting the read as an exposure.
    /// </summary>
    bool PeekIsUnifiedUpgradeCard { get; }

    IExperimentTreatmentDetails G2VBarsTreatment { get; }
    IExperimentTreatmentDetails G2VBarsInternalTreatment { get; }
}
