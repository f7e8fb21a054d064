using System.Linq;
using Elvera.Desktop.Main.Controllers.Assistant;
using Elvera.Desktop.Main.Utils;
using Elvera.UI.Classic.Options;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using Elvera.Utils.Disposable;

namespace Elvera.Desktop.Main.CardProviders
{
  internal partial class ClassicCardProvider
  {
    /// <summary>
    /// The card's header as the header provider words it for the deck; the plagiarism toggle is
    /// not offered on classic cards. Its close button closes the assistant and its tone button
    /// opens the tone card, until the provider stops.
    /// </summary>
    private HeaderViewModel GetHeader(AssistantCardDeck deck, AssistantCard assistantCard, OptionsViewModel optionsViewModel)
    {
      var header = _headerViewModelProvider.GetHeaderViewModelFor(deck, assistantCard, optionsViewModel, false);
      header.CloseAssistantClicked += OnCloseAssistant;
      header.ToneDetectorClicked += OnToneDetectorClicked;
      _disposeBag.Add(Disposable.Create(() =>
      {
        header.CloseAssistantClicked -= OnCloseAssistant;
        header.ToneDetectorClicked -= OnToneDetectorClicked;
      }));
      return header;
    }

    private void OnToneDetectorClicked() => OnShowToneDetector(_emotionController.EmotionList?.Emotions.FirstOrDefault()?.Name);
  }
}
