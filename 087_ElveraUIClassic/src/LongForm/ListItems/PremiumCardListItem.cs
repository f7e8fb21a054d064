/*
 * Wraps a PremiumViewModel as one item of the long-form list, under the fixed Id "#premium_item".
 * Every public event of the item passes its handlers on to the view model. The arrow flags are
 * cached here and pushed to the view model, and Expand and Shrink drive the view model's
 * selection. The view model is built in the constructor, so all of this works right after
 * construction.
 */
using System.Collections.Generic;
using System.Windows;
using Elvera.Common.Batteries.Events;
using Elvera.Domain.Models.Suggestions;
using Elvera.Services.Premium;
using Elvera.UI.Classic.LongForm.ViewModels;
using Elvera.UI.Classic.Premium;
using Elvera.UI.Classic.Properties;

namespace Elvera.UI.Classic.LongForm.ListItems
{
    public class PremiumCardListItem : LongFormListItem
    {
        public override string Id { get; } = "#premium_item";
        private readonly PremiumViewModel _viewModel;
        private bool _isExpanded;
        private bool _isNextArrowEnabled;
        private bool _isPreviousArrowEnabled;

        public event Event<PremiumUpgradeSource, PremiumCardType> UpgradeClicked
        {
            // Subscribing adds the handler straight to the view model's event, which forwards it
            // further, so the item itself keeps no handler list.
            add => _viewModel.UpgradeClicked += value;
            remove => _viewModel.UpgradeClicked -= value;
        }

        public event Event DismissClicked
        {
            add => _viewModel.DismissClicked += value;
            remove => _viewModel.DismissClicked -= value;
        }

        public event Event NextCardRequested
        {
            add => _viewModel.NextCardRequested += value;
            remove => _viewModel.NextCardRequested -= value;
        }

        public event Event PrevCardRequested
        {
            add => _viewModel.PrevCardRequested += value;
            remove => _viewModel.PrevCardRequested -= value;
        }

        public bool IsNextArrowEnabled
        {
            get => _isNextArrowEnabled;
            set
            {
                // The local copy answers the getter, while the view model passes the value on to
                // its footer's IsNextEnabled.
                _isNextArrowEnabled = value;
                _viewModel.IsNextArrowEnabled = value;
            }
        }

        public bool IsPreviousArrowEnabled
        {
            get => _isPreviousArrowEnabled;
            set
            {
                _isPreviousArrowEnabled = value;
                _viewModel.IsPreviousArrowEnabled = value;
            }
        }

        public AssistantUpgradeCardType UpgradeCardType { get; }

        public PremiumViewModel ViewModel => _viewModel;

        public PremiumCardListItem(
            IEnumerable<GroupedAlerts> groupedPremiumAlerts,
            AssistantUpgradeCardType upgradeCardType,
            IPremiumUpgradeCardProvider upgradeCardProvider)
        {
            UpgradeCardType = upgradeCardType;
            // The nested initializer runs after the PremiumViewModel constructor, which created
            // the footer with IsNavigationVisible false, and sets it to true on that same footer
            // object.
            _viewModel = new PremiumViewModel(
                Resources.PremiumUpgrade_LongForm_ShrunkCardTitle, 
                upgradeCardProvider, 
                groupedPremiumAlerts, 
                upgradeCardType)
            {
                FooterConfiguration =
                {
                    IsNavigationVisible = true
                }
            };
        }

        public override void Expand()
        {
            _isExpanded = true;
            // Setting IsSelected to true makes the base view model read Card.Value, which builds
            // the premium card on the first expand.
            _viewModel.IsSelected = _isExpanded;
        }

        public override void Shrink()
        {
            _isExpanded = false;
            _viewModel.IsSelected = _isExpanded;
        }

        protected override FrameworkElement CreateContent()
        {
            // Each call returns a new FeedCard, and every such card shares the one view model as
            // its DataContext.
            return new LongFormCardLayouts.FeedCard
            {
                DataContext = _viewModel
            };
        }
    }
}
