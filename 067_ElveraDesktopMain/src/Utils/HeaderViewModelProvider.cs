using System.Linq;
using Elvera.Desktop.Main.Controllers.Assistant;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Services.Auth.Interfaces;
using Elvera.UI.Classic.Assistant;
using Elvera.UI.Classic.Common.Utils;
using Elvera.UI.Classic.Options;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using Elvera.UI.Common.Utils.Assets;
using LanguageExt;
using static LanguageExt.Prelude;
using ResourcesCommon = Elvera.UI.Classic.Common.Properties.Resources;

namespace Elvera.Desktop.Main.Utils
{
  internal class HeaderViewModelProvider
  {
    private readonly IAuthManager _authManager;
    private readonly IAssetManager _assetManager;
    private readonly IEmotionController _emotionController;

    public HeaderViewModelProvider(IAuthManager authManager, IAssetManager assetManager, IEmotionController emotionController)
    {
      _authManager = authManager;
      _assetManager = assetManager;
      _emotionController = emotionController;
    }

    private bool IsPremiumUser => _authManager.AuthController.AuthSession.UserInfo.IsPremium;

    public HeaderViewModel GetHeaderViewModelFor(AssistantCardDeck deck, AssistantCard assistantCard, OptionsViewModel optionsViewModel, bool isPlagiarismEnabled)
    {
      // EmotionList may be null; emotion is then null and the tones section is hidden.
      var emotion = _emotionController.EmotionList?.Emotions.FirstOrDefault();

      var showTonesSection = assistantCard.IsToneDetectorVisible && _emotionController.CanShowEmotionCard() && emotion?.Icon != null;

      // A card counts as a side card when its own type says so or when it sits in the tone
      // detector deck.
      var isSideCard = assistantCard.IsSideCard || deck.DeckType == DeckType.ToneDetector;

      var title = GetTitleFor(deck, assistantCard);

      var icon = GetIconFor(assistantCard);

      var isBrandTonesEnabled = _emotionController.EmotionList?.BrandTonesEnabled ?? false;

      var isEmotionCard = assistantCard.CardType == AssistantCardType.Emotion;
      // Options stay hidden only on an emotion card when brand tones are off.
      var showOptions = isBrandTonesEnabled || !isEmotionCard;

      var showPlagiarismToggle = isPlagiarismEnabled;

      var header = new HeaderViewModel(
        optionsViewModel,
        title,
        isSideCard,
        showOptions,
        showTonesSection,
        emotion?.Icon,
        showPlagiarismToggle);

      // The icon is set after construction because it needs the asset manager to resolve an image
      // or a URI.
      header.SetIcon(icon, _assetManager);

      return header;
    }

    private string GetTitleFor(AssistantCardDeck deck, AssistantCard assistantCard)
    {
      // The tone detector deck overrides every card type, so all of its cards get the same title.
      if (deck.DeckType == DeckType.ToneDetector)
      {
        return ResourcesCommon.ToneDetector_Title;
      }

      switch (assistantCard.CardType)
      {
        case AssistantCardType.LearnMoreCard:
          return assistantCard.RenderableAlert.Map(alert =>
              CardTitleHelper.ConstructCardTitle(alert.Fields)).IfNone(string.Empty);

        // Cases are tried in order: this guard catches a null list and disabled brand tones before
        // the brand-tone case below.
        case AssistantCardType.Emotion when _emotionController.EmotionList?.BrandTonesEnabled is not true:
          {
            return ResourcesCommon.ToneDetector_Title;
          }
        case AssistantCardType.Emotion:
          {
            var companyName = _authManager.InstitutionInfo
              .Map(info => info.CompanyName);
            var brandOrElvera = _emotionController.EmotionList?.BrandTonesEnabled ?? false 
                       ? companyName.IfNone(string.Empty) 
                       : ResourcesCommon.Common_Elvera;
            return string.Format(ResourcesCommon.ToneDetector_Title_BrandTone, brandOrElvera);
          }
      }

      // Every other card type gets a null title.
      return null;
    }

    private EitherUnsafe<System.Windows.Media.ImageSource, Option<System.Uri>> GetIconFor(AssistantCard assistantCard)
    {
      switch (assistantCard.CardType)
      {
        case AssistantCardType.Emotion:
        {
          // A logo URI is used only with brand tones on; otherwise the Right side is None and no
          // URI is offered.
          Option<System.Uri> logoUrl = _emotionController.EmotionList?.BrandTonesEnabled ?? false
            ? _authManager.InstitutionInfo.Bind(info => info.LogoUrl.Map(url => new System.Uri(url.Value)))
            : None;
          return logoUrl;
        }
      }
      
      // Non-emotion cards return a Left holding a null ImageSource, which EitherUnsafe permits.
      return default(System.Windows.Media.ImageSource);
    }
  }
}
