/*
 * Base for long-form card view models: it holds the title, the selection flag and the displayed
 * content. The content comes from a lazily built card that each subclass supplies through Card.
 */
using System;
using System.Windows;
using Elvera.Common.Batteries.Events;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.LongForm.ViewModels
{
    public abstract class ExpandableCardViewModel : ViewModelBase
    {
        private string _title;
        private bool _isSelected;
        private FrameworkElement _content;

        public event Event<bool> IsSelectedChanged;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Selecting reads Card.Value, which builds the card on first use and reuses it
                // afterwards, so Card must be set before IsSelected is set to true.
                if (value)
                {
                    Content = Card.Value;
                }

                SetProperty(ref _isSelected, value);
                // The event fires on every set, including a repeat of the current value.
                IsSelectedChanged?.Invoke(value);
            }
        }

        public FrameworkElement Content
        {
            get => _content;
            set => SetProperty(ref _content, value);
        }

        public abstract bool IsNextArrowEnabled { get; set; }

        public abstract bool IsPreviousArrowEnabled { get; set; }

        protected Lazy<FrameworkElement> Card { get; set; }
    }
}
