/*
 * Base view model for cards built from a text alert. It exposes the alert's outcome and formatted
 * explanation, and a title built from the alert fields. It also holds a card icon and an icon
 * download-error flag that the view can bind to. It raises SuggestionApplied when a derived card
 * reports an applied suggestion, and LearnMoreClicked when the learn-more command runs.
 */
using Elvera.Common.Batteries.Events;
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Classic.Common.Formatting;
using Elvera.UI.Classic.Common.Utils;
using Microsoft.Xaml.Behaviors.Core;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels
{
  public abstract class AlertCardViewModel : AssistantCardViewModel
  {
    private ImageSource _cardIcon;
    private bool _isCardIconDownloadError;
    private ICommand _learnMoreCommand;

    protected AlertCardViewModel(TextAlert alert, Enums.AcceptButtonStyle acceptStyle)
      : base(acceptStyle)
    {
      Model = alert;
      // The title is computed once here and stored through a private setter, so later reads never
      // rebuild it from the fields.
      CardTitle = CardTitleHelper.ConstructCardTitle(alert.Fields);
    }

    public event Event<Suggestion> SuggestionApplied;

    public event Event LearnMoreClicked;

    public OutcomeKind OutcomeKind => Model.Fields.Outcome;

    /// <summary>
    /// Formatted again on every read rather than cached.
    /// </summary>
    public Inline Explanation => FormattingHelper.FormatExplanation(Model.Fields.Explanation);

    protected TextAlert Model { get; }

    /// <summary>
    /// True when any one of details, explanation or examples holds non-whitespace text; if all
    /// three are null or blank, the learn-more link is hidden.
    /// </summary>
    public virtual bool IsLearnMoreVisible =>
        !string.IsNullOrWhiteSpace(Model.Fields.Details)
        || !string.IsNullOrWhiteSpace(Model.Fields.Explanation)
        || !string.IsNullOrWhiteSpace(Model.Fields.Examples);

    public virtual bool IsOutcomeTitle => true;

    public virtual bool IsContextVisible => true;

    public virtual bool IsExplanationVisible => false;

    public virtual string CardTitle { get; private set; }

    public ImageSource CardIcon
    {
      get => _cardIcon;
      set
      {
        SetProperty(ref _cardIcon, value);
        NotifyPropertyChanged(nameof(CardIcon));
      }
    }

    public bool IsCardIconDownloadError
    {
      get => _isCardIconDownloadError;
      set
      {
        SetProperty(ref _isCardIconDownloadError, value);
        NotifyPropertyChanged(nameof(IsCardIconDownloadError));
      }
    }

    public ICommand LearnMoreCommand
    {
      // GetCommand receives the backing field by reference, so the command can be stored there and
      // reused.
      get { return GetCommand(ref _learnMoreCommand, LearnMoreCommandExecute); }
    }

    /// <summary>
    /// Derived cards call this to raise SuggestionApplied; with no subscribers the null-conditional
    /// call does nothing.
    /// </summary>
    protected void OnSuggestionApplied(Suggestion suggestion)
    {
      SuggestionApplied?.Invoke(suggestion);
    }

    private void LearnMoreCommandExecute()
    {
      LearnMoreClicked?.Invoke();
    }
  }
}
