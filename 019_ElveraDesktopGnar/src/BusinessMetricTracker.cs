using Elvera.Domain.Application.View.Cheetah;
using Elvera.Domain.TextChecking.Cheetah.Models;
using Elvera.UI.Classic.Cheetah;

namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// The business metrics: events go to Gnar, the session's counters are kept here and sent with
    /// the session's metrics. The UI state is set by the app as it changes. The AI writing's clicks
    /// and outcomes go to Gnar the same way.
    /// </summary>
    public class BusinessMetricTracker : IBusinessMetricTracker, ICheetahUXInteractionTracker, ICheetahMetricsTracker
    {
        private readonly WinExtensionGnarClient _gnarClient;

        public BusinessMetricTracker(WinExtensionGnarClient gnarClient)
        {
            _gnarClient = gnarClient;
        }

        public ISessionMetricTracker SessionMetrics { get; } = new SessionMetricTracker();

        public MaybeUiType CurrentUiType { get; set; } = MaybeUiType.Undefined;

        public InstallerType CurrentInstallerType { get; set; } = InstallerType.Unknown;

        public bool IsSduiFeed { get; set; }

        public bool IsGButtonAnchoringEnabled { get; set; }

        public bool IsAnchoringAnimationEnabled { get; set; }

        public void TrackFatalException(string crashId, string exceptionType, string message, string hash, bool isSduiFeed)
        {
            _gnarClient.FatalException(crashId, exceptionType, message, hash, isSduiFeed);
        }

        public void AutocorrectSettingsToggleClick(EnabledChoice choice)
        {
            _gnarClient.AutocorrectSettingsToggleClick(choice);
        }

        public void LongDocumentNotificationClose(LongDocumentNotificationType notificationType, bool isLimitedDocumentRangeEnabled)
        {
            _gnarClient.LongDocumentNotificationClose(notificationType, isLimitedDocumentRangeEnabled);
        }

        public void OnboardingAttempt(OnboardingType onboardingType) => _gnarClient.Send("onboardingAttempt", ("onboardingType", onboardingType.ToString()));

        public void OnboardingWelcome() => _gnarClient.Send("onboardingWelcome");

        public void OnboardingBasicTutorial() => _gnarClient.Send("onboardingBasicTutorial");

        public void OnboardingAssistanceTutorial() => _gnarClient.Send("onboardingAssistanceTutorial");

        public void OnboardingAllSet() => _gnarClient.Send("onboardingAllSet");

        public void OnboardingPersonalizationSurveyRoleShow() => _gnarClient.Send("onboardingPersonalizationSurveyRoleShow");

        public void OnboardingPersonalizationSurveyConcernsShow(RoleVariant role) =>
            _gnarClient.Send("onboardingPersonalizationSurveyConcernsShow", ("role", role.ToString()));

        public void OnboardingPersonalizationSurveyContinueClick(string questionKey, string answers) =>
            _gnarClient.Send("onboardingPersonalizationSurveyContinueClick", ("questionKey", questionKey), ("answers", answers));

        public void OnboardingPersonalizationSurveySkipClick() => _gnarClient.Send("onboardingPersonalizationSurveySkipClick");

        public void OnboardingPersonalizationSurveyComplete(string role, string concerns) =>
            _gnarClient.Send("onboardingPersonalizationSurveyComplete", ("role", role), ("concerns", concerns));

        public void OnboardingPersonalizedUpgradeShow(RoleVariant role) =>
            _gnarClient.Send("onboardingPersonalizedUpgradeShow", ("role", role.ToString()));

        public void OnboardingAllSetPageClick(OnboardingClickAction action) =>
            _gnarClient.Send("onboardingAllSetPageClick", ("action", action.ToString()));

        public void OnboardingClose(OnboardingPage page) => _gnarClient.Send("onboardingClose", ("page", page.ToString()));

        public void StartUsingElvera() => _gnarClient.Send("startUsingElvera");

        public void HubShow() => _gnarClient.Send("hubShow");

        public void HubClick(HubClickAction action) => _gnarClient.Send("hubClick", ("action", action.ToString()));

        public void AssistantHidden(Source source, UiTypeExtended uiType) => _gnarClient.Send("assistantHidden", ("source", source.ToString()), ("uiType", uiType.ToString()));

        public void CloseAssistantClick(UiTypeExtended uiType, bool isHotkey) => _gnarClient.Send("closeAssistantClick", ("uiType", uiType.ToString()), ("isHotkey", isHotkey.ToString()));

        public void CloseAssistantClick(UiType uiType) => _gnarClient.Send("closeAssistantClick", ("uiType", uiType.ToString()));

        public void FeedbackButtonClick() => _gnarClient.Send("feedbackButtonClick");

        public void ShortFormStart(bool isFeed) => _gnarClient.Send("shortFormStart", ("isFeed", isFeed.ToString()));

        public void ShortFormEnd() => _gnarClient.Send("shortFormEnd");

        public void LongFormStart() => _gnarClient.Send("longFormStart");

        public void LongFormEnd() => _gnarClient.Send("longFormEnd");

        public void CheetahEnd() => _gnarClient.Send("cheetahEnd");

        public void AssistantShow(int alertsCount, AssistantShowSource source, UiTypeExtended uiType, LanguageExt.Option<string> sessionId,
            int engagementCount, int styleGuideCount, int clarityCount, int deliveryCount, int correctnessCount,
            bool isPastFirstCorrectnessScore, bool isCheetahOpenedAfterCorrectnessFirstLSCheck, LanguageExt.Option<string> pluginId) =>
            _gnarClient.Send("assistantShow", ("alertsCount", alertsCount.ToString()), ("source", source.ToString()), ("uiType", uiType.ToString()),
                ("sessionId", sessionId.IfNone("")), ("engagementCount", engagementCount.ToString()), ("styleGuideCount", styleGuideCount.ToString()),
                ("clarityCount", clarityCount.ToString()), ("deliveryCount", deliveryCount.ToString()), ("correctnessCount", correctnessCount.ToString()),
                ("isPastFirstCorrectnessScore", isPastFirstCorrectnessScore.ToString()),
                ("isCheetahOpenedAfterCorrectnessFirstLSCheck", isCheetahOpenedAfterCorrectnessFirstLSCheck.ToString()), ("pluginId", pluginId.IfNone("")));

        public void GButtonOpenAssistantClicked(int alertsCount, UiTypeExtended uiType, int engagementCount, int styleGuideCount,
            int clarityCount, int deliveryCount, int correctnessCount, bool isEmotionDetected, string sessionId, string pluginId) =>
            _gnarClient.Send("gButtonOpenAssistantClick", ("alertsCount", alertsCount.ToString()), ("uiType", uiType.ToString()),
                ("engagementCount", engagementCount.ToString()), ("styleGuideCount", styleGuideCount.ToString()), ("clarityCount", clarityCount.ToString()),
                ("deliveryCount", deliveryCount.ToString()), ("correctnessCount", correctnessCount.ToString()),
                ("isEmotionDetected", isEmotionDetected.ToString()), ("sessionId", sessionId ?? ""), ("pluginId", pluginId ?? ""));

        public void GetPremiumButtonClick(MaybeUiType uiType, GetPremiumPlacement placement, MaybeRenderEngine renderEngine,
            GetPremiumBannerType bannerType, LanguageExt.Option<string> sessionId, LanguageExt.Option<string> upgradeSlot) =>
            _gnarClient.Send("getPremiumButtonClick", ("uiType", uiType.ToString()), ("placement", placement.ToString()),
                ("renderEngine", renderEngine.ToString()), ("bannerType", bannerType.ToString()), ("sessionId", sessionId.IfNone("")),
                ("upgradeSlot", upgradeSlot.IfNone("")));

        public void TrackUsageClick() => _gnarClient.Send("cheetahUsageClick");

        public void TrackUsageHover() => _gnarClient.Send("cheetahUsageHover");

        public void TrackOnboardingPopupShow() => _gnarClient.Send("cheetahOnboardingPopupShow");

        public void TrackOnboardingPopupSkip() => _gnarClient.Send("cheetahOnboardingPopupSkip");

        public void TrackOnboardingPopupNext() => _gnarClient.Send("cheetahOnboardingPopupNext");

        public void TrackOnboardingPromptTooltip() => _gnarClient.Send("cheetahOnboardingPromptTooltip");

        public void TrackOnboardingReviewTextTooltip() => _gnarClient.Send("cheetahOnboardingReviewTextTooltip");

        public void TrackOnboardingRewriteTooltip() => _gnarClient.Send("cheetahOnboardingRewriteTooltip");

        public void TrackOnboardingKhInGoTooltip() => _gnarClient.Send("cheetahOnboardingKhInGoTooltip");

        public void TrackEntryPointClicked(CheetahEntryPoint entryPoint) => _gnarClient.Send("cheetahEntryPointClick", ("entryPoint", entryPoint.ToString()));

        public void TrackClose() => _gnarClient.Send("cheetahClose");

        public void TrackVoiceOpen() => _gnarClient.Send("cheetahVoiceOpen");

        public void TrackVoiceOpenFromBanner() => _gnarClient.Send("cheetahVoiceOpenFromBanner");

        public void TrackVoiceSkip() => _gnarClient.Send("cheetahVoiceSkip");

        public void TrackOffensive(string contextId) => _gnarClient.Send("cheetahReportOffensive", ("contextId", contextId ?? ""));

        public void TrackCopy(string contextId) => _gnarClient.Send("cheetahCopy", ("contextId", contextId ?? ""));

        public void CopyResult(string result) => _gnarClient.Send("cheetahCopyResult", ("result", result));

        public void SuccessStateShown(string sessionId, UiType uiType) => _gnarClient.Send("successStateShown", ("sessionId", sessionId), ("uiType", uiType.ToString()));

        public void LearnMoreClick(UiTypeWithInline uiType) => _gnarClient.Send("learnMoreClick", ("uiType", uiType.ToString()));

        public void TrackPositiveToneFeedbackProvided(string emotionName, bool isBrandTone) => _gnarClient.Send("positiveToneFeedbackProvided", ("emotionName", emotionName), ("isBrandTone", isBrandTone.ToString()));

        public void TrackWrongToneFeedbackProvided(string emotionName, bool isBrandTone, string feedback) => _gnarClient.Send("wrongToneFeedbackProvided", ("emotionName", emotionName), ("isBrandTone", isBrandTone.ToString()), ("feedback", feedback));

        public void TrackToneDetectorSeeSuggestionsClick(LanguageExt.Option<string> sessionId, string tone, string alertName) => _gnarClient.Send("toneDetectorSeeSuggestionsClick", ("sessionId", sessionId.IfNone("")), ("tone", tone), ("alertName", alertName));

        public void TrackShowToneDetectorSeeSuggestionsFooter(LanguageExt.Option<string> sessionId, string tone, string alertName) => _gnarClient.Send("showToneDetectorSeeSuggestionsFooter", ("sessionId", sessionId.IfNone("")), ("tone", tone), ("alertName", alertName));

        public void TrackToneDetectorHeaderButtonClick(LanguageExt.Option<string> sessionId, string emotionName) => _gnarClient.Send("toneDetectorHeaderButtonClick", ("sessionId", sessionId.IfNone("")), ("emotionName", emotionName ?? ""));

        public void TrackShowToneDetectorCard(LanguageExt.Option<string> sessionId, bool brandToneEnabled, int emotionCount, System.Collections.Generic.IReadOnlyList<Elvera.Domain.TextChecking.ToneDetector.EmotionInfo> emotions, UiType uiType) => _gnarClient.Send("showToneDetectorCard", ("sessionId", sessionId.IfNone("")), ("brandToneEnabled", brandToneEnabled.ToString()), ("emotionCount", emotionCount.ToString()), ("emotions", string.Join(",", System.Linq.Enumerable.Select(emotions, emotion => emotion.Name))), ("uiType", uiType.ToString()));

        public void PremiumCardShown(string cardType, bool isLongForm, LanguageExt.Option<string> sessionId) => _gnarClient.Send("premiumCardShown", ("cardType", cardType), ("isLongForm", isLongForm.ToString()), ("sessionId", sessionId.IfNone("")));

        public void PremiumUpgradeRequested(string cardType, bool isLongForm, LanguageExt.Option<string> sessionId) => _gnarClient.Send("premiumUpgradeRequested", ("cardType", cardType), ("isLongForm", isLongForm.ToString()), ("sessionId", sessionId.IfNone("")));
    }
}
