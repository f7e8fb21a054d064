/*
 * Represents one alert in the long-form list, whose card is built lazily through the card
 * provider. Expanded state and arrow flags live in fields so they can be set before the card
 * exists, and they are forwarded to the view model once CreateContent has stored it. Updating the
 * alert discards already-built content so the card is rebuilt from the new alert.
 */
using System.Windows;
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Classic.LongForm.ViewModels;
using LanguageExt;

namespace Elvera.UI.Classic.LongForm.ListItems
{
    public class RenderableAlertListItem : LongFormListItem
    {
        /// <summary>
        /// Holds None until CreateContent runs, and every Iter on it does nothing until then.
        /// </summary>
        protected Option<ExpandableCardViewModel> _viewModel;

        private readonly ILongFormCardProvider _longFormCardProvider;

        private bool _isExpanded;

        public RenderableAlertListItem(RenderableAlert alert, ILongFormCardProvider longFormCardProvider)
        {
            Alert = alert;
            _longFormCardProvider = longFormCardProvider;
        }

        public override string Id => Alert.Id.Value;

        public RenderableAlert Alert { get; private set; }

        private bool _isNextArrowEnabled;

        public bool IsNextArrowEnabled
        {
            get => _isNextArrowEnabled;
            set
            {
                _isNextArrowEnabled = value;
                _viewModel.Iter(vm => vm.IsNextArrowEnabled = value);
            }
        }

        private bool _isPreviousArrowEnabled;

        public bool IsPreviousArrowEnabled
        {
            get => _isPreviousArrowEnabled;
            set
            {
                _isPreviousArrowEnabled = value;
                _viewModel.Iter(vm => vm.IsPreviousArrowEnabled = value);
            }
        }

        public override void Expand()
        {
            _isExpanded = true;
            _viewModel.Iter(vm =>
            {
                vm.IsSelected = _isExpanded;
                vm.IsNextArrowEnabled = _isNextArrowEnabled;
                vm.IsPreviousArrowEnabled = _isPreviousArrowEnabled;
            });
        }

        /// <summary>
        /// Only selection is cleared here; the arrow flags keep their values on the view model.
        /// </summary>
        public override void Shrink()
        {
            _isExpanded = false;
            _viewModel.Iter(vm =>
            {
                vm.IsSelected = _isExpanded;
            });
        }

        public void UpdateAlert(RenderableAlert alert)
        {
            Alert = alert;
            // Unbuilt content is kept because it will read the current Alert when first evaluated.
            // Built content is replaced with a new wrapper so the next read rebuilds the card.
            _lazyContent = _lazyContent.IsValueCreated
                ? new(CreateContent)
                : _lazyContent;
        }

        protected override FrameworkElement CreateContent()
        {
            var (content, vm) = _longFormCardProvider.GetAlertCard(Alert);
            // Copies the stored state onto the new view model, because setters called earlier had
            // no view model to reach.
            vm.IsSelected = _isExpanded;
            vm.IsNextArrowEnabled = _isNextArrowEnabled;
            vm.IsPreviousArrowEnabled = _isPreviousArrowEnabled;
            _viewModel = vm;
            return content;
        }
    }
}
