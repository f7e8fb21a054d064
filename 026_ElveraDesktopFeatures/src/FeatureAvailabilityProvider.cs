using System;
using System.Collections.Generic;
using LanguageExt;
using Newtonsoft.Json;

namespace Elvera.Desktop.Features;

/// <summary>
/// The feature switches, by their property names: those the experiment service turns on for the
/// user, with their configurations, under those the app's settings name, which stay as the settings
/// say; a switch named by neither is off.
/// </summary>
public class FeatureAvailabilityProvider : IFeatureAvailabilityProvider
{
    private readonly IReadOnlyDictionary<string, bool> _switches;
    private IReadOnlyDictionary<string, string> _treatments = new Dictionary<string, string>();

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

    public IExperimentTreatmentDetails G2VBarsTreatment => GetTreatment(nameof(G2VBarsTreatment));

    public IExperimentTreatmentDetails G2VBarsInternalTreatment => GetTreatment(nameof(G2VBarsInternalTreatment));

    /// <summary>
    /// The switches and experiments the experiment service turned on for the user, by name, each
    /// with its configuration as JSON (null when it has none).
    /// </summary>
    public IReadOnlyDictionary<string, string> Treatments => _treatments;

    /// <summary>
    /// Takes the user's treatments from the experiment service and tells the readers that the
    /// switches may have changed.
    /// </summary>
    public void SetTreatments(IReadOnlyDictionary<string, string> treatments)
    {
        _treatments = treatments;
        FeatureChanged?.Invoke();
    }

    public IExperimentTreatmentDetails GetTreatment(string name) =>
        new Treatment(Get(name), _treatments.TryGetValue(name, out var configuration) ? configuration : null);

    private bool Get(string name) => _switches.TryGetValue(name, out var enabled) ? enabled : _treatments.ContainsKey(name);

    private sealed class Treatment : IExperimentTreatmentDetails
    {
        private readonly string _configuration;

        public Treatment(bool isEnabled, string configuration)
        {
            IsEnabled = isEnabled;
            _configuration = configuration;
        }

        public bool IsEnabled { get; }

        public Option<T> GetConfig<T>()
        {
            if (!IsEnabled || _configuration == null)
            {
                return Option<T>.None;
            }

            try
            {
                return Prelude.Optional(JsonConvert.DeserializeObject<T>(_configuration));
            }
            catch (JsonException)
            {
                return Option<T>.None;
            }
        }
    }
}
