using System.Windows.Input;
using Elvera.Desktop.LogsCollection.Services;
using Elvera.Desktop.LogsCollection.UI.Services;
using Elvera.Desktop.LogsCollection.UI.ViewModels.Controls;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.LogsCollection.UI.ViewModels
{
    /// <summary>
    /// The issue reporter's window: the current page, the back button, the message box over the
    /// page while one is asked for, and the toast.
    /// </summary>
    public class LogsCollectionWindowViewModel : ViewModelBase
    {
        private readonly INavigationService _navigationService;
        private readonly ILogsCollectionMetricService _metricService;
        private readonly NotificationService _notifications;
        private IOverlayContentViewModel _overlay;
        private ICommand _backCommand;

        public LogsCollectionWindowViewModel(INavigationService navigationService,
            IMessageBoxService messageBoxService,
            ILogsCollectionMetricService metricService,
            NotificationService notifications)
        {
            _navigationService = navigationService;
            _metricService = metricService;
            _notifications = notifications;
            _navigationService.Navigated += (_, _) =>
            {
                NotifyPropertyChanged(nameof(CurrentPage));
                NotifyPropertyChanged(nameof(CanGoBack));
            };
            messageBoxService.MessageBoxRequested += OnMessageBoxRequested;
            _notifications.NotificationChanged += (_, _) => NotifyPropertyChanged(nameof(Notification));
        }

        public PageViewModelBase CurrentPage => _navigationService.CurrentPage;

        public bool CanGoBack => _navigationService.CanGoBack;

        public ICommand BackCommand => GetCommand(ref _backCommand, GoBack);

        /// <summary>
        /// The message box shown over the page, or null.
        /// </summary>
        public IOverlayContentViewModel Overlay
        {
            get => _overlay;
            private set => SetProperty(ref _overlay, value);
        }

        public INotificationOverlayViewModel Notification => _notifications.Current;

        private void GoBack()
        {
            if (CanGoBack)
            {
                _metricService.PageClick(CurrentPage.PageType, IssueReporterActionType.Back);
                _navigationService.GoBack();
            }
        }

        private void OnMessageBoxRequested(object sender, MessageBoxRequestedEventArgs e)
        {
            Overlay = new MessageBoxViewModel(e.Title, e.Message, e.OkButtonText, e.CancelButtonText, result =>
            {
                Overlay = null;
                e.Result.TrySetResult(result);
            });
        }
    }
}
