using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.InlineCard.ViewModels
{
    /// <summary>
    /// Base of the items an inline card shows (suggestions, sign-in prompts).
    /// </summary>
    public abstract class CardItemViewModel : ViewModelBase
    {
    }
}
