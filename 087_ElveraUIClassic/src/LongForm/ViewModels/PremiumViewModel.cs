/*
 * Builds the view model of the premium upgrade card from grouped alerts: the provider supplies the
 * upgrade data, a footer is set up, and the card is created lazily with this object as its
 * DataContext. Navigation, upgrade and dismiss events are forwarded to the footer or the upgrade
 * data rather than stored here, and the arrow flags live on the footer as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.Common.Batteries.Events;
using Elvera.Domain.Models.Suggestions;
using Elvera.Services.Premium;
using Elvera.UI.Classic.Premium;
using Elvera.UI.Classic.RevisionPopup.ViewModels;

namespace Elvera.UI.Classic.LongForm.ViewModels
{
    public class PremiumViewModel : ExpandableCardViewModel
    {
        private int _count;
        private PremiumUpgradeCardViewModel _upgradeData;
        private FooterViewModel _footerViewModel;

        public PremiumViewModel(
            string title,
            IPremiumUpgradeCardProvider upgradeCardProvider,
            IEnumerable<GroupedAlerts> groupedPremiumAlerts,
            AssistantUpgradeCardType upgradeCardType)
        {
            UpgradeData = upgradeCardProvider.GetPremiumCard(groupedPremiumAlerts, upgradeCardType);
            // Navigation starts hidden, and a caller can still change it, as PremiumCardListItem
            // does right after construction.
            FooterConfiguration = new FooterViewModel
            {
                IsDismissVisible = true,
                IsActionsCollapsed = false,
                IsActionsVisible = true,
                IsNavigationVisible = false
            };

            // The lambda captures this, so the PremiumCard is created only when Card.Value is
            // first read on selection.
            Card = new Lazy<System.Windows.FrameworkElement>(() =>
                new Premium.PremiumCard
                {
                    DataContext = this
                });
            Title = title;
            // Adds up each group's Count: groups of 2 and 3 give 5, and no groups give 0.
            Count = groupedPremiumAlerts.Sum(group => group.Count);
        }

        public event Event NextCardRequested
        {
            // Handlers attach to the footer that is current when they subscribe, so assigning a
            // new FooterConfiguration later leaves them on the old footer.
            add => FooterConfiguration.NextCardSelected += value;
            remove => FooterConfiguration.NextCardSelected -= value;
        }

        public event Event PrevCardRequested
        {
            add => FooterConfiguration.PreviousCardSelected += value;
            remove => FooterConfiguration.PreviousCardSelected -= value;
        }

        public event Event<PremiumUpgradeSource, PremiumCardType> UpgradeClicked
        {
            add => UpgradeData.UpgradeClicked += value;
            remove => UpgradeData.UpgradeClicked -= value;
        }

        public event Event DismissClicked
        {
            add
            {
                // The same handler is attached to both sources, so a dismiss on the upgrade card
                // or in the footer reaches it.
                UpgradeData.DismissClicked += value;
                FooterConfiguration.Dismissed += value;
            }
            remove
            {
                UpgradeData.DismissClicked -= value;
                FooterConfiguration.Dismissed -= value;
            }
        }

        public int Count
        {
            get => _count;
            set => SetProperty(ref _count, value);
        }

        public override bool IsNextArrowEnabled
        {
            get => FooterConfiguration.IsNextEnabled;
            set => FooterConfiguration.IsNextEnabled = value;
        }

        public override bool IsPreviousArrowEnabled
        {
            get => FooterConfiguration.IsPreviousEnabled;
            set => FooterConfiguration.IsPreviousEnabled = value;
        }

        public PremiumUpgradeCardViewModel UpgradeData
        {
            get => _upgradeData;
            set => SetProperty(ref _upgradeData, value);
        }

        public FooterViewModel FooterConfiguration
        {
            get => _footerViewModel;
            set => SetProperty(ref _footerViewModel, value);
        }

        public bool IsYellowFooterVisible => false;
    }
}
