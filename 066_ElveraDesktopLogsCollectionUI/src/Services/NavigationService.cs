using System;
using System.Collections.Generic;
using Elvera.Desktop.LogsCollection.Services;
using Elvera.Desktop.LogsCollection.UI.ViewModels;

namespace Elvera.Desktop.LogsCollection.UI.Services
{
    public class NavigationService : INavigationService
    {
        private readonly Func<IssueReporterPageType, PageViewModelBase> _createPage;
        private readonly Stack<PageViewModelBase> _history = new Stack<PageViewModelBase>();

        public NavigationService(Func<IssueReporterPageType, PageViewModelBase> createPage)
        {
            _createPage = createPage;
        }

        public event EventHandler Navigated;

        public PageViewModelBase CurrentPage { get; private set; }

        public bool CanGoBack => _history.Count > 0;

        public void NavigateTo(IssueReporterPageType pageType, bool clearHistory = false)
        {
            if (clearHistory)
            {
                _history.Clear();
            }
            else if (CurrentPage != null)
            {
                _history.Push(CurrentPage);
            }

            Show(_createPage(pageType));
        }

        /// <summary>
        /// Does nothing on the first page.
        /// </summary>
        public void GoBack()
        {
            if (CanGoBack)
            {
                Show(_history.Pop());
            }
        }

        private void Show(PageViewModelBase page)
        {
            CurrentPage?.OnNavigatedFrom();
            CurrentPage = page;
            page.OnNavigatedTo();
            Navigated?.Invoke(this, EventArgs.Empty);
        }
    }
}
