using System.Windows;
using Elvera.Domain.Models.Suggestions;

namespace Elvera.UI.Classic.LongForm
{
    /// <summary>
    /// What the long-form feed's cards ask their controller to do.
    /// </summary>
    public interface ILongFormCardActionHandler
    {
        void ApplySuggestion(Suggestion suggestion);

        void DismissAlert(TextAlert alert);

        /// <summary>
        /// A feed card's view was expanded or collapsed (isCollapsed).
        /// </summary>
        void LongFormCardSwitchView(FrameworkElement element, bool isCollapsed);
    }
}
