/*
 * Card view model for a single text alert: the title and category come from the alert fields, and
 * the yellow footer's visibility and text are fixed at construction. The accept and dismiss
 * commands pass the alert's first suggestion or the alert itself to the action handler. The card
 * is stored, and nothing here reads it until IsSelected is set to true.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Elvera.Common.Batteries.Events;
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Classic.Properties;

namespace Elvera.UI.Classic.LongForm.ViewModels
{
    public partial class SuggestionViewModel : ExpandableCardViewModel
    {
        private readonly TextAlert _alert;
        private readonly ILongFormCardActionHandler _longFormCardActionHandler;
        private ICommand _acceptCommand;
        private ICommand _dismissCommand;
        private bool _isPreviousArrowEnabled;
        private bool _isNextArrowEnabled;

        public SuggestionViewModel(
            TextAlert alert,
            Lazy<FrameworkElement> card,
            ILongFormCardActionHandler longFormCardActionHandler)
        {
            _alert = alert;
            Card = card;
            _longFormCardActionHandler = longFormCardActionHandler;
            Title = alert.Fields.HighlightText;
            Category = _alert.Fields.Outcome;

            // Shown when the alert is free premium or carries any non-empty footer variant; the
            // icon follows the same flag.
            IsYellowFooterVisible = _alert.Fields.IsFreePremium ||
                                    !string.IsNullOrEmpty(_alert.Fields.PremiumYellowFooterVariant);
            IsYellowFooterIconVisible = IsYellowFooterVisible;
            YellowFooterText = GetYellowFooterText(alert.Fields);
        }

        public event Event<bool> NextArrowAvailabilityChanged;

        public event Event<bool> PreviousArrowAvailabilityChanged;

        public bool IsYellowFooterVisible { get; }

        public string YellowFooterText { get; }

        public bool IsYellowFooterIconVisible { get; }

        public OutcomeKind Category { get; }

        /// <summary>
        /// The backing field is handed over by reference together with the method to run.
        /// </summary>
        public ICommand DismissCommand => GetCommand(ref _dismissCommand, DismissCommandExecute);

        public ICommand AcceptCommand => GetCommand(ref _acceptCommand, AcceptCommandExecute);

        /// <summary>
        /// Unlike the feed card view model, these setters skip SetProperty and only raise the
        /// availability event, on every set.
        /// </summary>
        public override bool IsNextArrowEnabled
        {
            get => _isNextArrowEnabled;
            set
            {
                _isNextArrowEnabled = value;
                NextArrowAvailabilityChanged?.Invoke(value);
            }
        }

        public override bool IsPreviousArrowEnabled
        {
            get => _isPreviousArrowEnabled;
            set
            {
                _isPreviousArrowEnabled = value;
                PreviousArrowAvailabilityChanged?.Invoke(value);
            }
        }

        private string GetYellowFooterText(AdditionalAlertFields fields)
        {
            // Matching is exact and case-sensitive, and null, empty or any other variant falls to
            // the default. For example, IsFreePremium true with no variant shows the footer with
            // the FreePro text.
            switch (fields.PremiumYellowFooterVariant)
            {
                case "premium":
                    return Resources.Premium_CardFooterText;
                case "trial":
                    return Resources.PremiumTrial_CardFooterText;
                default:
                    return Resources.FreePro_CardFooterText;
            }
        }

        /// <summary>
        /// Applies the alert's first (preferred) suggestion; an alert without one has nothing to
        /// apply.
        /// </summary>
        private void AcceptCommandExecute()
        {
            if (_alert.Suggestions.Count > 0)
            {
                _longFormCardActionHandler.ApplySuggestion(_alert.Suggestions[0]);
            }
        }

        private void DismissCommandExecute()
        {
            // The whole alert is passed, not one of its suggestions.
            _longFormCardActionHandler.DismissAlert(_alert);
        }
    }
}
