/*
 * Presents one premium upgrade card. Its texts come from the description passed in, and the
 * grouped alerts are reordered into a fixed category sequence. The upgrade and dismiss commands
 * are created lazily through GetCommand and only raise events. UpgradeClicked passes the upgrade
 * source and card type to listeners, and the base view model is told to hide the accept button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Elvera.Common.Batteries.Events;
using Elvera.Domain.Models.Suggestions;
using Elvera.Services.Premium;
using Elvera.UI.Classic.RevisionPopup.Enums;
using Elvera.UI.Classic.RevisionPopup.ViewModels;

namespace Elvera.UI.Classic.Premium
{
    public class PremiumUpgradeCardViewModel : AssistantCardViewModel
    {
        public event Event<PremiumUpgradeSource, PremiumCardType> UpgradeClicked;
        public event Event DismissClicked;
        
        private readonly PremiumCardDescription _premiumCardDescription;
        
        public PremiumCardType CardType => _premiumCardDescription.Type;
        public string Text => _premiumCardDescription.Text;
        public string Header => _premiumCardDescription.Header;
        public string ButtonText => _premiumCardDescription.ButtonText;
        public bool IsHighlightedImage => _premiumCardDescription.IsHighlightedImage;

        private ICommand _upgradeToPremiumCommand;
        public ICommand UpgradeToPremiumCommand => GetCommand(ref _upgradeToPremiumCommand, UpgradeToPremiumCommandExecute);

        private ICommand _dismissCommand;
        public ICommand DismissCommand => GetCommand(ref _dismissCommand, DismissExecute);

        public IEnumerable<GroupedAlerts> GroupedAlerts { get; }

        /// <summary>
        /// Sort keys for five outcome categories; a group whose Outcome is not listed makes the
        /// lookup throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<OutcomeKind, int> _fixedCategoryOrder = new Dictionary<OutcomeKind, int>
        {
            { OutcomeKind.ClarityMisc, 0 },
            { OutcomeKind.DeliverabilityMisc, 1 },
            { OutcomeKind.CorrectnessMisc, 2 },
            { OutcomeKind.FormattingMisc, 3 },
            { OutcomeKind.EngagementMisc, 4 }
        };

        public PremiumUpgradeCardViewModel(PremiumCardDescription premiumCardDescription,
            IEnumerable<GroupedAlerts> groupedAlerts) : base(AcceptButtonStyle.Hidden)
        {
            _premiumCardDescription = premiumCardDescription;
            // The query is deferred, so sorting and any failed key lookup happen each time
            // GroupedAlerts is enumerated. OrderBy keeps the input order for equal keys; for
            // example, Engagement, Clarity, Engagement becomes Clarity, Engagement, Engagement.
            GroupedAlerts = (from item in groupedAlerts orderby _fixedCategoryOrder[item.Outcome] select item);
        }

        private void UpgradeToPremiumCommandExecute()
        {
            // Inline cards report the InlineFreePremium source; any other card type, including
            // Unified, reports Assistant.
            var source = CardType == PremiumCardType.InlineFreePremium ? PremiumUpgradeSource.InlineFreePremium : PremiumUpgradeSource.Assistant;
            // With no subscribers the click does nothing, because the event is invoked only when
            // non-null.
            UpgradeClicked?.Invoke(source, CardType);
        }

        private void DismissExecute()
        {
            DismissClicked?.Invoke();
        }
    }
}
