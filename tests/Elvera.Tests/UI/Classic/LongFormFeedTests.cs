using System.Collections.Generic;
using System.Linq;
using Elvera.Domain.Models.Suggestions;
using Elvera.Services.Premium;
using Elvera.UI.Classic.LongForm.ViewModels;
using Elvera.UI.Classic.Premium;
using Xunit;

namespace Elvera.Tests.UI.Classic
{
    /// <summary>
    /// The long-form feed's categories and the grouping of the premium alerts on its upgrade card.
    /// The feed's list items build WPF views (their cards), which Mono cannot load, and the comparer
    /// that orders them is the controller's (067).
    /// </summary>
    public class LongFormFeedTests
    {
        [Fact]
        public void CategoriesListInGivenOrderAndPremiumAlertsGroupInCategoryOrder()
        {
            var categories = new CategoriesViewModel(new List<OutcomeKind> { OutcomeKind.Correctness, OutcomeKind.Clarity, OutcomeKind.Engagement });
            Assert.Equal(new[] { OutcomeKind.Correctness, OutcomeKind.Clarity, OutcomeKind.Engagement },
                categories.Categories.Select(category => category.Category).ToArray());

            var clarity = categories.Categories[1];
            var changed = new List<string>();
            clarity.PropertyChanged += (_, e) => changed.Add(e.PropertyName);
            clarity.HasAlerts = true;
            clarity.Score = 1;
            Assert.True(clarity.ShowCheckmark);
            Assert.Equal(new[] { "HasAlerts", "ShowCheckmark", "Score", "ShowCheckmark" }, changed);

            var provider = new PremiumUpgradeCardProvider();
            var grouped = new List<GroupedAlerts>
            {
                new GroupedAlerts(OutcomeKind.EngagementMisc, 1),
                new GroupedAlerts(OutcomeKind.CorrectnessMisc, 2),
                new GroupedAlerts(OutcomeKind.ClarityMisc, 3),
                new GroupedAlerts(OutcomeKind.FormattingMisc, 1),
            };
            var card = provider.GetPremiumCard(grouped, AssistantUpgradeCardType.Default);
            Assert.Equal(new[] { OutcomeKind.ClarityMisc, OutcomeKind.CorrectnessMisc, OutcomeKind.FormattingMisc, OutcomeKind.EngagementMisc },
                card.GroupedAlerts.Select(group => group.Outcome).ToArray());
            Assert.Equal(PremiumCardType.Unified, provider.GetCurrentPremiumCardType());

            var inline = provider.GetPremiumCard(grouped, AssistantUpgradeCardType.InlineFreePremiumUpgrade);
            var clicks = new List<(PremiumUpgradeSource, PremiumCardType)>();
            card.UpgradeClicked += (source, type) => clicks.Add((source, type));
            inline.UpgradeClicked += (source, type) => clicks.Add((source, type));
            card.UpgradeToPremiumCommand.Execute(null);
            inline.UpgradeToPremiumCommand.Execute(null);
            Assert.Equal(new[] { (PremiumUpgradeSource.Assistant, PremiumCardType.Unified), (PremiumUpgradeSource.InlineFreePremium, PremiumCardType.InlineFreePremium) }, clicks);
            Assert.Equal(PremiumCardType.InlineFreePremium, provider.GetCurrentPremiumCardType());
        }
    }
}
