/*
 * Holds the texts and flags for the card shown when there are no alerts, picking resource strings
 * by constructor: a count of addressed suggestions, a mode, or an error title and description.
 * Every public constructor ends in the protected one, which stores the tone detector icon and
 * shows the detector only when an icon is given. The mode and error constructors go through the
 * count constructor with zero first and then overwrite its texts. The three commands only raise
 * their matching events, and nothing happens when no one has subscribed.
 */
using System.Windows.Input;
using System.Windows.Media;
using LanguageExt;
using static Elvera.UI.Classic.Properties.Resources;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Data;
using Elvera.UI.Classic.RevisionPopup.Enums;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels
{
    public class NoAlertsViewModel : AssistantCardViewModel
    {
        public NoAlertsViewModel(int addressedSuggestionCount, bool textContainsMultipleWords, ImageSource toneDetectorIcon,
            bool accountForFooter = true) : this(toneDetectorIcon, accountForFooter)
        {
            NoAlertsMode = Mode.Default;
            // Only the count constructor can make this false; the mode and error constructors pass
            // zero, so their cards are always in zero state.
            IsZeroState = addressedSuggestionCount == 0;

            // Set texts based on number of addressed suggestions.
            switch (addressedSuggestionCount)
            {
                // Zero splits on whether the text has several words. One uses the singular
                // message; every other count, negative ones included, falls to the plural message,
                // so 3 formats the plural text with 3.
                case 0 when textContainsMultipleWords:
                    Text = Card_NoAlerts_NiceJob;
                    ExtraText = Card_NoAlerts_NiceJobExtraText;
                    break;
                case 0 when !textContainsMultipleWords:
                    Text = Card_NoAlerts_LookingGood;
                    ExtraText = Card_NoAlerts_LookingGoodExtraText;
                    break;
                case 1:
                    Text = string.Format(Card_NoAlerts_IssueAddressed, addressedSuggestionCount);
                    ExtraText = Card_NoAlerts_AllClear;
                    break;
                default:
                    Text = string.Format(Card_NoAlerts_IssuesAddressed, addressedSuggestionCount);
                    ExtraText = Card_NoAlerts_AllClear;
                    break;
            }
        }

        /// <summary>
        /// Starts from the zero-count, single-word texts, so Default mode and any unlisted mode
        /// keep the looking-good message.
        /// </summary>
        public NoAlertsViewModel(Mode mode, ImageSource toneDetectorIcon, Option<Range> longDocumentPageRange = default) : 
            this(0, false, toneDetectorIcon)
        {
            NoAlertsMode = mode;
            switch (mode)
            {
                case Mode.Plagiarism:
                    Text = Card_NoAlerts_Plagiarism;
                    ExtraActionLabel = Card_NoAlertts_PlagiarismExtraAction;
                    ExtraText = null;
                    break;
                case Mode.LongDocument:
                    Text = Card_NoAlerts_LongDocument;
                    ExtraActionLabel = null;
                    // The page range fills the two placeholders with its start and end; without a
                    // range, the extra text is empty, not null.
                    ExtraText = longDocumentPageRange
                        .Map(range => string.Format(Card_NoAlerts_LongDocumentExtraText, range.Start, range.End))
                        .IfNone(string.Empty);
                    break;
                case Mode.WritingExpert:
                    Text = Card_NoAlerts_WritingExpert;
                    ExtraActionLabel = Card_NoAlerts_WritingExpertExtraAction;
                    ExtraText = Card_NoAlerts_WritingExpertExtraText;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Passes no icon, so the tone detector is hidden on error cards; the retry flag and the
        /// writing-expert action label are set here.
        /// </summary>
        public NoAlertsViewModel(bool allowRetry, string title, string description): this(0, false, null)
        {
            NoAlertsMode = Mode.Error;
            Text = title;
            ExtraText = description;
            AllowRetry = allowRetry;
            ExtraActionLabel = Card_NoAlerts_WritingExpertExtraAction;
        }

        /// <summary>
        /// Protected: derived classes can call it without any text selection.
        /// </summary>
        protected NoAlertsViewModel(ImageSource toneDetectorIcon, bool accountForFooter = true) : base(AcceptButtonStyle.Hidden)
        {
            ToneDetectorIcon = toneDetectorIcon;
            AccountForFooter = accountForFooter;
            IsToneDetectorVisible = toneDetectorIcon != null;
        }

        #region Properties

        public event Event ShowToneDetector;
        public event Event ExtraActionClicked;
        public event Event TryAgainClicked;
        public string Text { get; }
        public string ExtraText { get; }
        public string ExtraActionLabel { get; }
        public ImageSource ToneDetectorIcon { get; }
        public bool AccountForFooter { get; }
        public bool IsToneDetectorVisible { get; }
        public bool IsZeroState { get; }
        public bool AllowRetry { get; }
        public Mode NoAlertsMode { get; }

        #endregion Properties

        #region Commands

        private ICommand _toneDetectorCommand;
        public ICommand ToneDetectorCommand => GetCommand(ref _toneDetectorCommand, ToneDetectorCommandExecute);
        private ICommand _extraActionCommand;
        public ICommand ExtraActionCommand => GetCommand(ref _extraActionCommand, ExtraActionCommandExecute);
        private ICommand _tryAgainCommand;
        public ICommand TryAgainCommand => GetCommand(ref _tryAgainCommand, TryAgainCommandExecute);

        #endregion Commands

        #region CommandActions

        private void ToneDetectorCommandExecute() => ShowToneDetector?.Invoke();
        private void ExtraActionCommandExecute() => ExtraActionClicked?.Invoke();
        private void TryAgainCommandExecute() => TryAgainClicked?.Invoke();

        #endregion CommandActions

        #region Enums

        public enum Mode
        {
            Default,
            Plagiarism,
            LongDocument,
            WritingExpert,
            Error
        }

        #endregion
    }
}
