using System;
using System.Collections.Generic;
using LanguageExt;

namespace Elvera.Desktop.Features;

/// <summary>
/// The feature switches as the app's settings set them: each switch is on when the settings name
/// it (by its property name) as on; switches the settings don't name are off.
/// </summary>
public class FeatureAvailabilityProvider : IFeatureAvailabilityProvider
{
    private readonly IReadOnlyDictionary<string, bool> _switches;

    public FeatureAvailabilityProvider(IReadOnlyDictionary<string, bool> switches)
    {
        _switches = switches;
    }

    public event Action FeatureChanged;

    public bool ArePerformanceMetricsLabelsEnabled => Get(nameof(ArePerformanceMetricsLabelsEnabled));
    public bool AreSignalingVBarsEnabled => Get(nameof(AreSignalingVBarsEnabled));
    public bool ForceInProductOnboarding => Get(nameof(ForceInProductOnboarding));
    public bool IsAnyTouchTypistExperimentEnabled => Get(nameof(IsAnyTouchTypistExperimentEnabled));
    public bool IsAnyTouchTypistGateEnabled => Get(nameof(IsAnyTouchTypistGateEnabled));
    public bool IsAutocorrectEnabled => Get(nameof(IsAutocorrectEnabled));
    public bool IsCheetahExampleAssetOnboardingPopupEnabled => Get(nameof(IsCheetahExampleAssetOnboardingPopupEnabled));
    public bool IsCheetahInlinePinVisible => Get(nameof(IsCheetahInlinePinVisible));
    public bool IsCheetahSmallOnboardingPopupEnabled => Get(nameof(IsCheetahSmallOnboardingPopupEnabled));
    public bool IsControlledRestartEnabled => Get(nameof(IsControlledRestartEnabled));
    public bool IsExtraAccessibilityKeyboardShortcutsEnabled => Get(nameof(IsExtraAccessibilityKeyboardShortcutsEnabled));
    public bool IsForceShutdownAfterExceptionEnabled => Get(nameof(IsForceShutdownAfterExceptionEnabled));
    public bool IsG2VBarsInternalEnabled => Get(nameof(IsG2VBarsInternalEnabled));
    public bool IsGButtonMergedEnabled => Get(nameof(IsGButtonMergedEnabled));
    public bool IsGgoInsertThroughApplyPipelineEnabled => Get(nameof(IsGgoInsertThroughApplyPipelineEnabled));
    public bool IsGhostProtocolEnabled => Get(nameof(IsGhostProtocolEnabled));
    public bool IsKhInGgoEnabled => Get(nameof(IsKhInGgoEnabled));
    public bool IsNewUpgradeCardsEnabled => Get(nameof(IsNewUpgradeCardsEnabled));
    public bool IsOnboardingSurveyExperimentEnabled => Get(nameof(IsOnboardingSurveyExperimentEnabled));
    public bool IsRestartAfterExceptionEnabled => Get(nameof(IsRestartAfterExceptionEnabled));
    public bool IsSduiFeedEnabled => Get(nameof(IsSduiFeedEnabled));
    public bool IsSelectionVBarsOnboardingEnabled => Get(nameof(IsSelectionVBarsOnboardingEnabled));
    public bool IsTouchTypistAccessibilityExperienceEnabled => Get(nameof(IsTouchTypistAccessibilityExperienceEnabled));
    public bool IsUpdateFailoverEnabled => Get(nameof(IsUpdateFailoverEnabled));
    public bool IsUpgradeLinkWithOneTimeTokenEnabled => Get(nameof(IsUpgradeLinkWithOneTimeTokenEnabled));
    public bool IsVBarFeedbackEnabled => Get(nameof(IsVBarFeedbackEnabled));
    public bool IsVBarsAccessibilityEnabled => Get(nameof(IsVBarsAccessibilityEnabled));
    public bool IsVBarsInlineActionLayoutEnabled => Get(nameof(IsVBarsInlineActionLayoutEnabled));
    public bool IsVBarsMonetizationFairLockedUI => Get(nameof(IsVBarsMonetizationFairLockedUI));
    public bool IsVBarsOnboardingFixEnabled => Get(nameof(IsVBarsOnboardingFixEnabled));
    public bool IsWebOnboardingEnabled => Get(nameof(IsWebOnboardingEnabled));
    public bool IsWebViewEditSessionEnabled => Get(nameof(IsWebViewEditSessionEnabled));
    public bool IsWebViewElveraGoEnabled => Get(nameof(IsWebViewElveraGoEnabled));
    public bool IsWebViewScalingEnabled => Get(nameof(IsWebViewScalingEnabled));
    public bool PeekIsUnifiedUpgradeCard => Get(nameof(PeekIsUnifiedUpgradeCard));

    public IExperimentTreatmentDetails G2VBarsTreatment => new Treatment(Get(nameof(G2VBarsTreatment)));

    public IExperimentTreatmentDetails G2VBarsInternalTreatment => new Treatment(Get(nameof(G2VBarsInternalTreatment)));

    /// <summary>
    /// Tells the readers that the switches may have changed.
    /// </summary>
    public void Reload() => FeatureChanged?.Invoke();

    private bool Get(string name) => _switches.TryGetValue(name, out var enabled) && enabled;

    private sealed class Treatment : IExperimentTreatmentDetails
    {
        public Treatment(bool isEnabled)
        {
            IsEnabled = isEnabled;
        }

        public bool IsEnabled { get; }

        public Option<T> GetConfig<T>() => Option<T>.None;
    }
}
