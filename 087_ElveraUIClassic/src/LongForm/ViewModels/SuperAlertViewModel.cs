/*
 * Card view model for a super alert: only the title is taken from the alert, and the card is
 * stored but not built until the item is selected.
 */
using System;
using System.Windows;
using Elvera.Common.Batteries.Events;
using Elvera.Domain.Models.Suggestions;

namespace Elvera.UI.Classic.LongForm.ViewModels
{
    public class SuperAlertViewModel : ExpandableCardViewModel
    {
        private bool _isPreviousArrowEnabled;
        private bool _isNextArrowEnabled;

        public SuperAlertViewModel(SuperAlert superAlert, Lazy<FrameworkElement> card)
        {
            Title = superAlert.Fields.Title;
            Card = card;
        }

        public event Event<bool> NextArrowAvailabilityChanged;

        public event Event<bool> PreviousArrowAvailabilityChanged;

        public bool IsYellowFooterVisible => false;

        /// <summary>
        /// The setter stores the flag and raises the availability event on every set, without going
        /// through SetProperty.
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
    }
}
