/*
 * Builds the bindable state for the touch-typist card from a preview. The preview's delta
 * operations are restructured once in the constructor, and the first part of the result becomes a
 * fixed inline caption. The two commands passed in are exposed unchanged as ICommand.
 */
using System.Linq;
using System.Windows.Documents;
using System.Windows.Input;
using Elvera.Domain.Models.Suggestions.TouchTypist;
using Elvera.UI.Classic.Common.Formatting;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.InlineCard.ViewModels
{
  public class TouchTypistViewModel : ViewModelBase
  {
    private readonly ActionCommand _applyCommand;
    private readonly ActionCommand _dismissCommand;

    public TouchTypistViewModel(
      TouchTypistPreview preview,
      ActionCommand applyCommand,
      ActionCommand dismissCommand)
    {
      this._applyCommand = applyCommand;
      this._dismissCommand = dismissCommand;

      var restructuredOperations = FormattingHelper.RestructureOperationsForPreview(preview.PreviewDelta.Operations.ToArray());
      // Only the first tuple element is used. Any other parts of the restructured result are
      // discarded.
      var deletedTextOperation = restructuredOperations.Item1;
      
      this.Caption = FormattingHelper.FormatOperations(deletedTextOperation, false, false);
    }

    public Inline Caption { get; }

    public ICommand ApplyCommand => this._applyCommand;

    public ICommand DismissCommand => this._dismissCommand;
  }
}
