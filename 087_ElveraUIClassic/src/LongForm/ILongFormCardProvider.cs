using System.Windows;
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Classic.LongForm.ViewModels;

namespace Elvera.UI.Classic.LongForm
{
    /// <summary>
    /// Builds the feed card of an alert, its view and the view model behind it.
    /// </summary>
    public interface ILongFormCardProvider
    {
        (FrameworkElement frameworkElement, ExpandableCardViewModel viewModel) GetAlertCard(RenderableAlert renderableAlert);
    }
}
