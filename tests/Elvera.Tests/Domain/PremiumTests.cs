using System;
using Elvera.Desktop.Features;
using Elvera.Services.Premium;
using Elvera.Services.Premium.ShowUpgradeCardStrategies;
using Xunit;

namespace Elvera.Tests.Domain
{
    public class PremiumTests
    {
        private sealed class Settings : IPremiumSettingsProvider
        {
            public int UpgradeCardDismissCount { get; set; }
            public DateTime UpgradeCardDismissLastTime { get; set; }
            public bool InlineFreePremiumUpgradeCardAcknowledged { get; set; }
        }

        [Fact]
        public void ExperimentalCardComesBackAfterADayTwiceThenAfterThreeDays()
        {
            var now = new DateTime(2024, 3, 1, 15, 0, 0);
            var settings = new Settings();
            var strategy = new ShowUpgradeCardExperimentalStrategy(settings, () => now);

            Assert.True(strategy.ShouldShowUpgradeCard());
            strategy.DismissUpgradeCard();
            Assert.False(strategy.ShouldShowUpgradeCard());
            now = now.AddHours(24);
            Assert.False(strategy.ShouldShowUpgradeCard());
            now = now.AddMinutes(1);
            Assert.True(strategy.ShouldShowUpgradeCard());

            strategy.DismissUpgradeCard();
            now = now.AddHours(25);
            Assert.True(strategy.ShouldShowUpgradeCard());
            strategy.DismissUpgradeCard();
            Assert.Equal(3, settings.UpgradeCardDismissCount);
            now = now.AddHours(48);
            Assert.False(strategy.ShouldShowUpgradeCard());
            now = now.AddHours(25);
            Assert.True(strategy.ShouldShowUpgradeCard());

            // The fourth dismissal starts the cycle again.
            strategy.DismissUpgradeCard();
            Assert.Equal(1, settings.UpgradeCardDismissCount);
            Assert.Equal(now, settings.UpgradeCardDismissLastTime);
        }

        [Fact]
        public void ExperimentalCardWithABrokenCountShowsOnceThenWaits()
        {
            var now = new DateTime(2024, 3, 1, 15, 0, 0);
            var settings = new Settings { UpgradeCardDismissCount = -2, UpgradeCardDismissLastTime = now };
            var strategy = new ShowUpgradeCardExperimentalStrategy(settings, () => now);

            Assert.True(strategy.ShouldShowUpgradeCard());
            Assert.False(strategy.ShouldShowUpgradeCard());

            settings.UpgradeCardDismissCount = 4;
            now = now.AddYears(1);
            Assert.False(strategy.ShouldShowUpgradeCard());
        }

        [Fact]
        public void AggregatedStrategyFollowsTheFeatureSwitches()
        {
            var features = new FeatureSwitches();
            var strategy = new ShowUpgradeCardAggregatedStrategy(new Settings(), features);
            var premium = new PremiumController(strategy);

            // Basic: a dismissal hides the card for three hours.
            Assert.True(premium.ShouldShowUpgradeCard());
            strategy.DismissUpgradeCard();
            Assert.False(premium.ShouldShowUpgradeCard());

            // Unified wins over the new cards, and its card always shows.
            features.IsNewUpgradeCardsEnabled = true;
            features.PeekIsUnifiedUpgradeCard = true;
            features.Raise();
            strategy.DismissUpgradeCard();
            Assert.True(premium.ShouldShowUpgradeCard());

            // Back to basic: it kept its own dismissal.
            features.IsNewUpgradeCardsEnabled = false;
            features.PeekIsUnifiedUpgradeCard = false;
            features.Raise();
            Assert.False(strategy.ShouldShowUpgradeCard());

            strategy.Dispose();
            features.IsNewUpgradeCardsEnabled = true;
            features.Raise();
            Assert.False(strategy.ShouldShowUpgradeCard());
        }

        [Fact]
        public void FreePremiumCardsHideOnceDismissedOrLocked()
        {
            var settings = new Settings();
            var inline = new ShowUpgradeCardInlineFreePremiumStrategy(settings, isLockedUIEnabled: false);
            Assert.True(inline.ShouldShowUpgradeCard());
            inline.DismissUpgradeCard();
            Assert.True(settings.InlineFreePremiumUpgradeCardAcknowledged);
            Assert.False(new ShowUpgradeCardInlineFreePremiumStrategy(settings, false).ShouldShowUpgradeCard());
            Assert.False(new ShowUpgradeCardInlineFreePremiumStrategy(new Settings(), true).ShouldShowUpgradeCard());

            var freePremium = new ShowUpgradeCardFreePremiumStrategy();
            Assert.True(freePremium.ShouldShowUpgradeCard());
            freePremium.DismissUpgradeCard();
            Assert.False(freePremium.ShouldShowUpgradeCard());
        }
    }
}
