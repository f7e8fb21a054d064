using System;
using Elvera.Desktop.LogsCollection.Services;
using Elvera.Desktop.LogsCollection.UI.ViewModels;

namespace Elvera.Desktop.LogsCollection.UI.Services
{
    /// <summary>
    /// Moves the issue reporter's window from page to page.
    /// </summary>
    public interface INavigationService
    {
        /// <summary>
        /// Raised after CurrentPage changed.
        /// </summary>
        event EventHandler Navigated;

        PageViewModelBase CurrentPage { get; }

        bool CanGoBack { get; }

        /// <summary>
        /// Shows a new page of the type; with clearHistory the pages before it cannot be gone back to.
        /// </summary>
        void NavigateTo(IssueReporterPageType pageType, bool clearHistory = false);

        void GoBack();
    }
}
