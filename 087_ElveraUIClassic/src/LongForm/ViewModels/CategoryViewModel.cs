/*
 * Holds the display state of one category: its outcome kind, a progress score, an alert flag and a
 * selection flag, with each setter going through SetProperty.
 */
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.LongForm.ViewModels
{
    public class CategoryViewModel : ViewModelBase
    {
        private double _score;
        private bool _hasAlerts;
        private bool _isSelected;

        public CategoryViewModel(OutcomeKind category)
        {
            Category = category;
        }

        public OutcomeKind Category { get; }

        [ComputedProperty(
            nameof(Score),
            nameof(HasAlerts))]
        public bool ShowCheckmark => Score >= 1 /*100%*/;

        public double Score
        {
            get { return _score; }
            set { SetProperty(ref _score, value); }
        }

        public bool HasAlerts
        {
            get { return _hasAlerts; }
            set { SetProperty(ref _hasAlerts, value); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }
    }
}
