/*
 * Card view model for feed cards whose card is built at construction. Selection changes are passed
 * to the action handler together with the card content, and changes in arrow availability are
 * raised as separate events.
 */
using System;
using System.Windows;
using Elvera.Common.Batteries.Events;

namespace Elvera.UI.Classic.LongForm.ViewModels
{
    public class ExpandableFeedCardViewModel : ExpandableCardViewModel
    {
        private readonly ILongFormCardActionHandler _longFormCardActionHandler;
        private bool _isNextArrowEnabled;
        private bool _isPreviousArrowEnabled;
        private bool _isCopyNotificationVisible;

        public event Event<bool> NextArrowAvailabilityChanged;

        public event Event<bool> PreviousArrowAvailabilityChanged;

        public ExpandableFeedCardViewModel(
            Lazy<FrameworkElement> card,
            ILongFormCardActionHandler longFormCardActionHandler)
        {
            _longFormCardActionHandler = longFormCardActionHandler;
            Card = card;
            // Reading Value here builds the card at once, so Content is set before any selection,
            // unlike the base class, which waits for IsSelected.
            Content = card.Value;
            IsSelectedChanged += OnIsSelectedChanged;
        }

        public override bool IsNextArrowEnabled
        {
            get => _isNextArrowEnabled;
            set
            {
                SetProperty(ref _isNextArrowEnabled, value);
                // The availability event fires on every set, even when SetProperty sees no change.
                NextArrowAvailabilityChanged?.Invoke(value);
            }
        }

        public override bool IsPreviousArrowEnabled
        {
            get => _isPreviousArrowEnabled;
            set
            {
                SetProperty(ref _isPreviousArrowEnabled, value);
                PreviousArrowAvailabilityChanged?.Invoke(value);
            }
        }

        public bool IsCopyNotificationVisible
        {
            get => _isCopyNotificationVisible;
            set => SetProperty(ref _isCopyNotificationVisible, value);
        }

        /// <summary>
        /// Fixed to hidden and empty, under the same member names that SuggestionViewModel exposes.
        /// </summary>
        public bool IsYellowFooterVisible => false;

        public string YellowFooterText => string.Empty;

        private void OnIsSelectedChanged(bool isSelected)
        {
            if (Content != null)
            {
                // The flag is inverted: selecting passes false and deselecting passes true.
                _longFormCardActionHandler.LongFormCardSwitchView(Content, !isSelected);
            }
        }
    }
}
