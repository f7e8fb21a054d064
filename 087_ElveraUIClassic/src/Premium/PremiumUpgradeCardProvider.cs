/*
 * Builds the premium upgrade card for the assistant. The requested card type picks one of two
 * fixed descriptions, which is paired with the grouped alerts in a new view model. The provider
 * also records the type of the card it built last. GetCurrentPremiumCardType reports only the most
 * recent GetPremiumCard call, and gives Unified before any call.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Elvera.Domain.Models.Suggestions;

namespace Elvera.UI.Classic.Premium
{
    /// <summary>
    /// Holds the read-only texts and image flag for one card; because it is a struct, each view
    /// model keeps its own copy.
    /// </summary>
    public struct PremiumCardDescription
    {
        public PremiumCardType Type { get; }
        public string Header { get; }
        public string Text { get; }
        public string ButtonText { get; }
        public bool IsHighlightedImage { get; }

        public PremiumCardDescription(PremiumCardType type, string header, string text,string buttonText, bool isHighlightedImage)
        {
            Type = type;
            Header = header;
            Text = text;
            ButtonText = buttonText;
            IsHighlightedImage = isHighlightedImage;
        }
    }

    [UsedImplicitly]
    public class PremiumUpgradeCardProvider : IPremiumUpgradeCardProvider
    {
        /// <summary>
        /// Resource strings are read once, when the provider is constructed, and reused for every
        /// card it builds.
        /// </summary>
        private readonly PremiumCardDescription _inlineFreePremiumUpgradeCardDescription = new PremiumCardDescription(
            type: PremiumCardType.InlineFreePremium,
            header: Properties.Resources.InlineFreePremium_UpgradePopup_Header,
            text: Properties.Resources.InlineFreePremium_UpgradePopup_Text,
            buttonText: Properties.Resources.InlineFreePremium_UpgradePopup_ButtonText,
            isHighlightedImage: true);
        
        /// <summary>
        /// The unified card has an empty body text, so only its header and button text carry
        /// content.
        /// </summary>
        private readonly PremiumCardDescription _getProCardDescriptionUnified = new PremiumCardDescription(
            type: PremiumCardType.Unified,
            header:Properties.Resources.PremiumUpgrade_Regular_Header,
            text: String.Empty,
            buttonText: Properties.Resources.GetPro_Unified_ButtonText,
            isHighlightedImage: false);

        /// <summary>
        /// Starts as Unified, so asking for the current type before any card is built still returns
        /// a value.
        /// </summary>
        private PremiumCardType _currentPremiumCardType = PremiumCardType.Unified;


        public PremiumUpgradeCardViewModel GetPremiumCard(IEnumerable<GroupedAlerts> groupedAlerts,
            AssistantUpgradeCardType cardType)
        {
            // Only InlineFreePremiumUpgrade gets the inline card; every other card type falls
            // through to the unified description.
            if (cardType == AssistantUpgradeCardType.InlineFreePremiumUpgrade)
            {
                _currentPremiumCardType = PremiumCardType.InlineFreePremium;
                return new PremiumUpgradeCardViewModel(_inlineFreePremiumUpgradeCardDescription, groupedAlerts);
            }
            
            _currentPremiumCardType = PremiumCardType.Unified;
            return new PremiumUpgradeCardViewModel(_getProCardDescriptionUnified, groupedAlerts);
        }

        public PremiumCardType GetCurrentPremiumCardType()
        {
            return _currentPremiumCardType;
        }
    }
}
