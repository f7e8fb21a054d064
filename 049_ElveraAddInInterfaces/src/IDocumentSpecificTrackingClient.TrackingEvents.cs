/*
 * Reports usage events for a single document, tagged by docID and an optional docSessionID. Each
 * Track... method records one user action or check outcome, for example grammar checks, enabling
 * or disabling checking, premium and upgrade prompts, muted-category cards and windows, and the
 * ordering flow. The Set... methods record settings or display state rather than clicks. Timing
 * metrics and tone-detector events go through the Metrics and ToneDetector properties, not through
 * methods declared here.
 */
namespace Elvera.AddIn.Interfaces
{
    using System;
    using LanguageExt;
    using Elvera.AddIn.Interfaces.Tracking;
    using Elvera.Api.Data;

    public interface IDocumentSpecificTrackingClient
    {


        string docID { get; }

        /// <summary>
        /// Nullable, so callers must allow for a document that has no session number.
        /// </summary>
        int? docSessionID { get; }

        IDocumentMetrics Metrics { get; }
        IToneDetectorTracking ToneDetector { get; }

        void TrackIdleTextChecked(int length);
        void TrackDocumentSaved();

        void TrackGoalsSelected(string newGoalsStr);
        void TrackGenreSelected(string newGenreId);

        /// <summary>
        /// documentLength is nullable, so a click can be recorded without a known length;
        /// isExecutedByUser separates user clicks from other triggers.
        /// </summary>
        void TrackEnableElveraClicked(string officeVersion, bool isOutlook, int? documentLength, bool isExecutedByUser);
        void TrackDisableElveraClicked(bool isExecutedByUser);

        void SetErrorSummaryDisplay(string errorSummaryDisplay);

        void TrackFreeReportClicked();
        void TrackSidebarLearnMoreClicked();
        void TrackTourWindowOpened(string tourButtonLocation);

        void TrackGrammarCheckedInitial(int length, double checkTime, int errorsCount);
        /// <summary>
        /// Unlike the initial check event, this one adds a revision number and reports the
        /// submitted length with the check time and alert count.
        /// </summary>
        void TrackGrammarChecked(int revision, int submitLength, double checkTime, int alertsCount);
        void TrackDocumentSessionFinished();

        /// <summary>
        /// Takes the filter as ITrackingSerializable, as TrackOutcomeButtonClicked does, so only
        /// filters implementing that interface can be recorded.
        /// </summary>
        void SetToggleApp(ITrackingSerializable checkingFilter, bool newEnabledValue);
        void TrackAllIssuesOutcomeButtonClicked(PlacementType placementType);
        void TrackOutcomeButtonClicked(ITrackingSerializable checkingFilter, bool prevEnabledValue);

        /// <summary>
        /// case Tr_freemiumOutcomeButtonClicked
        /// </summary>
        void TrackFreemiumOutcomeButtonClicked(ITrackingSerializable checkingFilter);
        /// <summary>
        /// case Tr_upgradeNowClicked
        /// </summary>
        void TrackUpgradeNowClicked(string upgradeButtonLocation);
        void TrackNextPrevButtonClick();
        void TrackSubAlertNextPrevButtonClick();
        /// <summary>
        /// Carries the exception together with a message and extra text describing where the
        /// failure happened.
        /// </summary>
        void TrackUnhandledException(string message, string additionalInfo, Exception ex);
        void TrackGetPremiumButtonClick(FreemiumPopUpWindowType freemiumWindowType);
        void TrackGetPremiumSidebarShown(FreemiumPopUpWindowType freemiumWindowType);
        void TrackProofitSelectButtonClick(string planName);
        void TrackProofitUnselectButtonClick(string planName);
        void TrackProofitBackButtonClick();
        void TrackProofitFormattingMayChangeHintShow();
        void TrackProofitHowItWorksButtonClick();
        void TrackProofitHelpMeChooseButtonClick();
        void TrackProofitEditingOptionsButtonClick();
        void TrackProofitProvideDetailsButtonClick();
        void TrackProofitCorrectnessClaritySelectButtonClick();
        void TrackProofitCorrectnessSelectButtonClick();
        void TrackProofitCloseButtonClick();
        void TrackProofitPlaceOrderButtonClick(string planName, bool isClarity, UserInputs userInputs);
        void TrackDisabledSuggestionsWindowTurnOnButtonClick(string mutedCategory);
        void TrackDisabledSuggestionsWindowTurnOffButtonClick(string mutedCategory);
        void TrackDisabledSuggestionsWindowDoneButtonClick();
        void TrackDisabledSuggestionsWindowCloseButtonClick();
        
        void TrackDisabledSuggestionsCardTurnOnButtonClick(string mutedCategory);
        
        void TrackDisabledSuggestionsCardGotItButtonClick(string mutedCategory);
        
        void TrackDisabledSuggestionsCardCloseButtonClick(string mutedCategory);
        void TrackCardTurnOffButtonClick(string mutedCategory);
        void TrackCardDismissButtonClick(string mutedCategory);
        void TrackCardTurnOnButtonClick(string mutedCategory);
        void TrackNoDocumentIsOpened(string message);
        void TrackNewDocumentOpened();
        void TrackDocumentClose();
    }
}
