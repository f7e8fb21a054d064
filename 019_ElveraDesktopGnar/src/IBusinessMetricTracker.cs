namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// The desktop app's business metrics: the session's counters and the user's and app's events,
    /// with the UI state they are labelled with.
    /// </summary>
    public interface IBusinessMetricTracker
    {
        ISessionMetricTracker SessionMetrics { get; }

        MaybeUiType CurrentUiType { get; }

        InstallerType CurrentInstallerType { get; }

        bool IsSduiFeed { get; }

        bool IsGButtonAnchoringEnabled { get; }

        bool IsAnchoringAnimationEnabled { get; }

        /// <summary>
        /// The app crashed; crashId names this crash in the log and in the restart that follows.
        /// </summary>
        void TrackFatalException(string crashId, string exceptionType, string message, string hash, bool isSduiFeed);

        void AutocorrectSettingsToggleClick(EnabledChoice choice);

        /// <summary>
        /// The user closed a notice that a long document is checked only in part.
        /// </summary>
        void LongDocumentNotificationClose(LongDocumentNotificationType notificationType, bool isLimitedDocumentRangeEnabled);

        void OnboardingAttempt(OnboardingType onboardingType);

        void OnboardingWelcome();

        void OnboardingBasicTutorial();

        void OnboardingAssistanceTutorial();

        void OnboardingAllSet();

        void OnboardingPersonalizationSurveyRoleShow();

        void OnboardingPersonalizationSurveyConcernsShow(RoleVariant role);

        void OnboardingPersonalizationSurveyContinueClick(string questionKey, string answers);

        void OnboardingPersonalizationSurveySkipClick();

        void OnboardingPersonalizationSurveyComplete(string role, string concerns);

        void OnboardingPersonalizedUpgradeShow(RoleVariant role);

        void OnboardingAllSetPageClick(OnboardingClickAction action);

        /// <summary>
        /// The user closed the onboarding on this page.
        /// </summary>
        void OnboardingClose(OnboardingPage page);

        void StartUsingElvera();

        void HubShow();

        void HubClick(HubClickAction action);

        void AssistantHidden(Source source, UiTypeExtended uiType);

        void CloseAssistantClick(UiTypeExtended uiType, bool isHotkey);

        void CloseAssistantClick(UiType uiType);

        void FeedbackButtonClick();

        void ShortFormStart(bool isFeed);

        void ShortFormEnd();

        void LongFormStart();

        void LongFormEnd();

        void CheetahEnd();

        /// <summary>
        /// The assistant showed, opened with the alerts counted so far.
        /// </summary>
        void AssistantShow(int alertsCount, AssistantShowSource source, UiTypeExtended uiType, LanguageExt.Option<string> sessionId,
            int engagementCount, int styleGuideCount, int clarityCount, int deliveryCount, int correctnessCount,
            bool isPastFirstCorrectnessScore, bool isCheetahOpenedAfterCorrectnessFirstLSCheck, LanguageExt.Option<string> pluginId);

        /// <summary>
        /// The G button's alert count opened the assistant.
        /// </summary>
        void GButtonOpenAssistantClicked(int alertsCount, UiTypeExtended uiType, int engagementCount, int styleGuideCount,
            int clarityCount, int deliveryCount, int correctnessCount, bool isEmotionDetected, string sessionId, string pluginId);

        void GetPremiumButtonClick(MaybeUiType uiType, GetPremiumPlacement placement, MaybeRenderEngine renderEngine,
            GetPremiumBannerType bannerType, LanguageExt.Option<string> sessionId, LanguageExt.Option<string> upgradeSlot);

        void SuccessStateShown(string sessionId, UiType uiType);

        void LearnMoreClick(UiTypeWithInline uiType);

        void TrackPositiveToneFeedbackProvided(string emotionName, bool isBrandTone);

        void TrackWrongToneFeedbackProvided(string emotionName, bool isBrandTone, string feedback);

        void TrackToneDetectorSeeSuggestionsClick(LanguageExt.Option<string> sessionId, string tone, string alertName);

        void TrackShowToneDetectorSeeSuggestionsFooter(LanguageExt.Option<string> sessionId, string tone, string alertName);

        void TrackToneDetectorHeaderButtonClick(LanguageExt.Option<string> sessionId, string emotionName);

        void TrackShowToneDetectorCard(LanguageExt.Option<string> sessionId, bool brandToneEnabled, int emotionCount, System.Collections.Generic.IReadOnlyList<Elvera.Domain.TextChecking.ToneDetector.EmotionInfo> emotions, UiType uiType);

        void PremiumCardShown(string cardType, bool isLongForm, LanguageExt.Option<string> sessionId);

        void PremiumUpgradeRequested(string cardType, bool isLongForm, LanguageExt.Option<string> sessionId);
    }
}
