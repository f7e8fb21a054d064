using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Elvera.Desktop.Main.Controllers.Assistant;
using Elvera.Domain.Models.SDUI;
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Classic.Premium;
using Elvera.UI.Classic.ToneDetector.Models;
using LanguageExt;

namespace Elvera.Desktop.Main.Utils {
  [DebuggerDisplay("AssistantCard [{CardType, nq}, Alert = {RenderableAlert, nq}]")]
  public class AssistantCard {
    /// <summary>
    /// Cards in this set never show the tone detector section in their header, whatever alert they
    /// carry.
    /// </summary>
    private static readonly System.Collections.Generic.HashSet<AssistantCardType> _dontShowToneDetectorCards = new System.Collections.Generic.HashSet<AssistantCardType> {
      AssistantCardType.Emotion, AssistantCardType.PremiumUpgradeCard, AssistantCardType.LearnMoreCard
    };

    // These are cards on side panel which are separate from the main cards' queue
    private static readonly System.Collections.Generic.HashSet<AssistantCardType> _sideCardTypes = new System.Collections.Generic.HashSet<AssistantCardType> {
      AssistantCardType.Emotion, AssistantCardType.LearnMoreCard
    };

    // Default card
    public AssistantCard() {
      CardType = AssistantCardType.NoAlerts;
    }

    // LearnMore card
    public AssistantCard(Option<RenderableAlert> alert) {
      // An empty Option is allowed here; the header title then falls back to an empty string.
      RenderableAlert = alert;
      CardType = AssistantCardType.LearnMoreCard;
    }

    // Alert card
    public AssistantCard(RenderableAlert alert, string currentText) {
      RenderableAlert = alert;
      CurrentText = currentText;
      CardType = GetAssistantCardTypeFor(alert);
    }

    // Emotions card
    public AssistantCard(EmotionList emotionList, IEnumerable<RenderableAlert> toneImprovementAlerts,
      Option<AssistantCardDeck> toneDeck) {
      EmotionList = emotionList;
      ToneImprovementAlerts = toneImprovementAlerts;
      ToneDeck = toneDeck;
      CardType = AssistantCardType.Emotion;
    }

    // Child card
    public AssistantCard(AssistantCardDeck childDeck) {
      // CardType is never set here, so a child card keeps the enum default value.
      ChildDeck = childDeck;
    }

    // Premium upgrade card
    private AssistantCard(IEnumerable<GroupedAlerts> premiumAlerts, AssistantUpgradeCardType upgradeCardType) {
      PremiumAlerts = premiumAlerts;
      CardType = AssistantCardType.PremiumUpgradeCard;
      UpgradeCardType = upgradeCardType;
    }

    // Emotion card
    public EmotionList EmotionList { get; }
    
    // Alert card
    // LearnMore card
    public Option<RenderableAlert> RenderableAlert { get; }

    // Alert card
    public string CurrentText { get; }

    // Common for all cards
    public AssistantCardType CardType { get; }

    // Premium upgrade card
    public AssistantUpgradeCardType UpgradeCardType { get; }

    // Premium upgrade card
    public IEnumerable<GroupedAlerts> PremiumAlerts { get; }

    // Emotions card
    public IEnumerable<RenderableAlert> ToneImprovementAlerts { get; }

    // Emotions card
    public Option<AssistantCardDeck> ToneDeck { get; }

    // Child card
    public AssistantCardDeck ChildDeck { get; }

    /// <summary>
    /// The tone section is visible only if the card type allows it and any alert it carries is not
    /// itself a tone improvement. A card with no alert counts as visible.
    /// </summary>
    public bool IsToneDetectorVisible =>
        !_dontShowToneDetectorCards.Contains(CardType) &&
        (RenderableAlert.Map(alert => !alert.Fields.IsToneImprovement).IfNone(true));

    public bool IsSideCard => _sideCardTypes.Contains(CardType);
    /// <summary>
    /// This can be set only inside the assembly, and new cards start out not suppressed.
    /// </summary>
    internal bool IsSuppressed { get; set; } = false;

    public static AssistantCard CreatePremiumUpgradeCard(IEnumerable<GroupedAlerts> premiumAlerts) =>
      new AssistantCard(premiumAlerts, AssistantUpgradeCardType.Default);

    public static AssistantCard CreateInlineFreePremiumUpgradePopup(IEnumerable<GroupedAlerts> premiumAlerts) =>
      new AssistantCard(premiumAlerts, AssistantUpgradeCardType.InlinePopup);

    /// <summary>
    /// Order matters: a Stand With Ukraine alert takes precedence even when it also has a
    /// full-sentence rewrite type.
    /// </summary>
    private static AssistantCardType GetAssistantCardTypeFor(RenderableAlert alert) {
      if (alert.Fields.IsStandWithUkraine)
      {
        return AssistantCardType.StandWithUkraine;
      }
      if (alert.Fields.FullSentenceRewriteType.IsSome) {
        return AssistantCardType.FullSentenceRewriteAlert;
      }

      return AssistantCardType.RevisionAlert;
    }
  }
}
