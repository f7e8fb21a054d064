/*
 * Holds a sign-in suggestion card's title and login command for binding, storing each through the
 * inherited SetProperty helper.
 */
using System.Windows.Input;

namespace Elvera.UI.Classic.InlineCard.ViewModels
{
  public class CardSignInSuggestionViewModel : CardItemViewModel
  {
    private string                            _title;
    private ICommand                          _logInCommand;

    public string Title
    {
      get => _title;
      set => SetProperty(ref _title, value);
    }

    /// <summary>
    /// Bindings must use the name LoginCommand, not the field's spelling.
    /// </summary>
    public ICommand LoginCommand
    {
      get => _logInCommand;
      set => SetProperty(ref _logInCommand, value);
    }

  }
}
