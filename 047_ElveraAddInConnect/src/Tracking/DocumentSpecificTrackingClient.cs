using System;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.Tracking;
using Elvera.Api.Data;
using static Elvera.Tracking.TrackingClient;

namespace Elvera.Tracking
{
    /// <summary>
    /// The tracking of one document (a Word document or a mail being written), in one of its
    /// tracking sessions: its events carry the document's id and session, and its metrics measure
    /// its opening and its round trips to the checking service.
    /// </summary>
    public class DocumentSpecificTrackingClient : IDocumentSpecificTrackingClient
    {
        private readonly TrackingClient tracking;
        private string errorSummaryDisplay;

        public DocumentSpecificTrackingClient(TrackingClient tracking, string docId, int sessionId, IDocumentMetrics metrics)
        {
            this.tracking = tracking;
            this.docID = docId;
            docSessionID = sessionId;
            Metrics = metrics;
            ToneDetector = new ToneDetectorTracking(tracking, docId, sessionId);
        }

        public string docID { get; }

        public int? docSessionID { get; }

        public IDocumentMetrics Metrics { get; }

        public IToneDetectorTracking ToneDetector { get; }

        private void Click(string eventName, params System.Collections.Generic.KeyValuePair<string, Json.JsonValue>[] props) =>
            Event(eventName, "click", props);

        private void Event(string eventName, string action, params System.Collections.Generic.KeyValuePair<string, Json.JsonValue>[] props)
        {
            var all = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, Json.JsonValue>>(props)
            {
                Pair("docId", docID),
                Pair("docSessionId", docSessionID ?? 0)
            };
            tracking.Event(eventName, action, all.ToArray());
        }

        public void TrackIdleTextChecked(int length) => Event("idleText-check-finish", "check", Pair("length", length));
        public void TrackDocumentSaved() => Event("document-save", "save");
        public void TrackGoalsSelected(string newGoalsStr) => Click("goals-option-click", Pair("goals", newGoalsStr));
        public void TrackGenreSelected(string newGenreId) => Click("genre-option-click", Pair("genre", newGenreId));

        public void TrackEnableElveraClicked(string officeVersion, bool isOutlook, int? documentLength, bool isExecutedByUser) =>
            Click("enableElvera-toggle-click", Pair("enabled", true), Pair("officeVersion", officeVersion), Pair("isOutlook", isOutlook),
                Pair("documentLength", documentLength ?? -1), Pair("isExecutedByUser", isExecutedByUser), Pair("errorSummary", errorSummaryDisplay));

        public void TrackDisableElveraClicked(bool isExecutedByUser) =>
            Click("enableElvera-toggle-click", Pair("enabled", false), Pair("isExecutedByUser", isExecutedByUser));

        /// <summary>What the enable button's badge shows now ("5+", "conf" or nothing), sent with the next enable click.</summary>
        public void SetErrorSummaryDisplay(string display) => errorSummaryDisplay = display;

        public void TrackFreeReportClicked() => Click("freeReport-button-click");
        public void TrackSidebarLearnMoreClicked() => Click("learnMore-button-click");
        public void TrackTourWindowOpened(string tourButtonLocation) => Event("tour-popup-show", "show", Pair("location", tourButtonLocation));

        public void TrackGrammarCheckedInitial(int length, double checkTime, int errorsCount) =>
            Event("document-check-initial", "check", Pair("length", length), Pair("checkTimeMs", (long)checkTime), Pair("alerts", errorsCount));

        public void TrackGrammarChecked(int revision, int submitLength, double checkTime, int alertsCount) =>
            Event("document-check", "check", Pair("revision", revision), Pair("length", submitLength), Pair("checkTimeMs", (long)checkTime), Pair("alerts", alertsCount));

        public void TrackDocumentSessionFinished() => Event("document-session-finish", "finish");

        public void SetToggleApp(ITrackingSerializable checkingFilter, bool newEnabledValue) =>
            Click("outcomeLens-button-click", Pair("outcome", checkingFilter.TrackingName), Pair("enabled", newEnabledValue));

        public void TrackAllIssuesOutcomeButtonClicked(PlacementType placementType) =>
            Click("outcomeAllIssues-button-click", Pair("placement", placementType.ToString()));

        public void TrackOutcomeButtonClicked(ITrackingSerializable checkingFilter, bool prevEnabledValue) =>
            Click("outcomeLens-button-click", Pair("outcome", checkingFilter.TrackingName), Pair("enabled", !prevEnabledValue));

        public void TrackFreemiumOutcomeButtonClicked(ITrackingSerializable checkingFilter) =>
            Click("outcomeLens-button-click", Pair("outcome", checkingFilter.TrackingName), Pair("freemium", true));

        public void TrackUpgradeNowClicked(string upgradeButtonLocation) => Click("getPremium-button-click", Pair("placement", upgradeButtonLocation));
        public void TrackNextPrevButtonClick() => Click("alertNavigation-button-click");
        public void TrackSubAlertNextPrevButtonClick() => Click("subAlertNavigation-button-click");
        public void TrackUnhandledException(string message, string additionalInfo, Exception ex) => tracking.TrackUnhandledException(message, additionalInfo, ex);
        public void TrackGetPremiumButtonClick(FreemiumPopUpWindowType freemiumWindowType) => Click("getPremium-button-click", Pair("windowType", freemiumWindowType.ToString()));
        public void TrackGetPremiumSidebarShown(FreemiumPopUpWindowType freemiumWindowType) => Event("getPremium-sidebar-show", "show", Pair("windowType", freemiumWindowType.ToString()));
        public void TrackProofitSelectButtonClick(string planName) => Click("proofitSelect-button-click", Pair("plan", planName));
        public void TrackProofitUnselectButtonClick(string planName) => Click("proofitUnselect-button-click", Pair("plan", planName));
        public void TrackProofitBackButtonClick() => Click("proofitBack-button-click");
        public void TrackProofitFormattingMayChangeHintShow() => Event("proofitFormattingHint-popup-show", "show");
        public void TrackProofitHowItWorksButtonClick() => Click("proofitHowItWorks-button-click");
        public void TrackProofitHelpMeChooseButtonClick() => Click("proofitHelpMeChoose-button-click");
        public void TrackProofitEditingOptionsButtonClick() => Click("proofitEditingOptions-button-click");
        public void TrackProofitProvideDetailsButtonClick() => Click("proofitProvideDetails-button-click");
        public void TrackProofitCorrectnessClaritySelectButtonClick() => Click("proofitCorrectnessClarity-button-click");
        public void TrackProofitCorrectnessSelectButtonClick() => Click("proofitCorrectness-button-click");
        public void TrackProofitCloseButtonClick() => Click("proofitClose-button-click");

        public void TrackProofitPlaceOrderButtonClick(string planName, bool isClarity, UserInputs userInputs) =>
            Click("proofitPlaceOrder-button-click", Pair("plan", planName), Pair("isClarity", isClarity));

        public void TrackDisabledSuggestionsWindowTurnOnButtonClick(string mutedCategory) => Click("disabledSuggestionsTurnOn-button-click", Pair("category", mutedCategory), Pair("placement", "window"));
        public void TrackDisabledSuggestionsWindowTurnOffButtonClick(string mutedCategory) => Click("disabledSuggestionsTurnOff-button-click", Pair("category", mutedCategory), Pair("placement", "window"));
        public void TrackDisabledSuggestionsWindowDoneButtonClick() => Click("disabledSuggestionsDone-button-click");
        public void TrackDisabledSuggestionsWindowCloseButtonClick() => Click("disabledSuggestionsClose-button-click", Pair("placement", "window"));
        public void TrackDisabledSuggestionsCardTurnOnButtonClick(string mutedCategory) => Click("disabledSuggestionsTurnOn-button-click", Pair("category", mutedCategory), Pair("placement", "card"));
        public void TrackDisabledSuggestionsCardGotItButtonClick(string mutedCategory) => Click("disabledSuggestionsGotIt-button-click", Pair("category", mutedCategory));
        public void TrackDisabledSuggestionsCardCloseButtonClick(string mutedCategory) => Click("disabledSuggestionsClose-button-click", Pair("category", mutedCategory), Pair("placement", "card"));
        public void TrackCardTurnOffButtonClick(string mutedCategory) => Click("cardTurnOff-button-click", Pair("category", mutedCategory));
        public void TrackCardDismissButtonClick(string mutedCategory) => Click("cardDismiss-button-click", Pair("category", mutedCategory));
        public void TrackCardTurnOnButtonClick(string mutedCategory) => Click("cardTurnOn-button-click", Pair("category", mutedCategory));
        public void TrackNoDocumentIsOpened(string message) => tracking.NoDocumentIsOpened(message);
        public void TrackNewDocumentOpened() => Event("document-open", "open");
        public void TrackDocumentClose() => Event("document-close", "close");
    }
}
