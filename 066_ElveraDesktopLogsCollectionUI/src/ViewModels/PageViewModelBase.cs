using System;
using System.Threading.Tasks;
using Elvera.Common.Logging;
using Elvera.Desktop.LogsCollection.Services;
using Elvera.Desktop.LogsCollection.UI.Services;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Utils.Dispatching;

namespace Elvera.Desktop.LogsCollection.UI.ViewModels
{
    /// <summary>
    /// A page of the issue reporter. Its submit button runs OnSubmit, one run at a time; showing the
    /// page is counted.
    /// </summary>
    public abstract class PageViewModelBase : ViewModelBase, IOverlayContentViewModel
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<PageViewModelBase>();

        private bool _isBusy;

        protected PageViewModelBase(INavigationService navigationService,
            IMessageBoxService messageBoxService,
            ILogsCollectionMetricService metricService,
            IDispatcher dispatcher,
            IssueReporterPageType pageType,
            string submitButtonText,
            bool isVideoPage = false)
        {
            NavigationService = navigationService;
            MessageBoxService = messageBoxService;
            MetricService = metricService;
            Dispatcher = dispatcher;
            PageType = pageType;
            IsVideoPage = isVideoPage;
            SubmitCommand = new NamedActionCommand(submitButtonText, Submit);
        }

        public IssueReporterPageType PageType { get; }

        /// <summary>
        /// The page shows the flow's video beside its text.
        /// </summary>
        public bool IsVideoPage { get; }

        public INamedCommand SubmitCommand { get; }

        /// <summary>
        /// True while a submit runs; a click meanwhile is ignored.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            private set => SetProperty(ref _isBusy, value);
        }

        public abstract string AccessibleDescription { get; }

        protected INavigationService NavigationService { get; }

        protected IMessageBoxService MessageBoxService { get; }

        protected ILogsCollectionMetricService MetricService { get; }

        protected IDispatcher Dispatcher { get; }

        public virtual void OnNavigatedTo() => MetricService.PageShow(PageType);

        public virtual void OnNavigatedFrom()
        {
        }

        protected abstract Task OnSubmit(object obj);

        /// <summary>
        /// A failure is logged: the page stays as it was.
        /// </summary>
        private async void Submit(object parameter)
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {
                await OnSubmit(parameter);
            }
            catch (Exception exception)
            {
                _logger.Error(exception, "Issue reporter: submitting page {0} failed", PageType);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
