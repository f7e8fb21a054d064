using Elvera.Desktop.Main.Controllers.Assistant;
using Elvera.Desktop.Main.Utils;
using Elvera.UI.Classic.Options;
using Elvera.UI.Classic.RevisionPopup.ViewModels;

namespace Elvera.Desktop.Main.CardProviders
{
  internal partial class ClassicCardProvider
  {
    /// <summary>
    /// The card's header as the header provider words it for the deck; the plagiarism toggle is
    /// not offered on classic cards.
    /// </summary>
    private HeaderViewModel GetHeader(AssistantCardDeck deck, AssistantCard assistantCard, OptionsViewModel optionsViewModel) =>
      _headerViewModelProvider.GetHeaderViewModelFor(deck, assistantCard, optionsViewModel, false);
  }
}
