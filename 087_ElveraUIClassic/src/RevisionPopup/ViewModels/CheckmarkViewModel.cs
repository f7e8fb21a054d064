/*
 * Holds a single bindable text line, set at construction and changeable later with change
 * notification through SetProperty.
 */
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels
{
  public class CheckmarkViewModel : ViewModelBase
  {
    private string _text;

    public CheckmarkViewModel(string text)
    {
      Text = text;
    }

    public string Text
    {
      get => _text;
      set => SetProperty(ref _text, value);
    }
  }
}
