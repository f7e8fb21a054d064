using Elvera.Desktop.LogsCollection.Services;
using Elvera.Utils.Dispatching;
using ScreenCapture;

namespace Elvera.Desktop.LogsCollection.UI.Services
{
    /// <summary>
    /// Opens the issue reporter's window, each time on a new run of its flow, and closes it.
    /// </summary>
    public class LogsCollectionWindowService : IWindowService
    {
        private readonly IDispatcher _dispatcher;
        private readonly ILogsCollectionMetricService _metricService;
        private readonly ITicketCreator _ticketCreator;
        private readonly ILogsCollector _logsCollector;
        private readonly ScreenRecorder _screenRecorder;
        private readonly string _workDirectory;
        private LogsCollectionWindow _window;

        public LogsCollectionWindowService(IDispatcher dispatcher,
            ILogsCollectionMetricService metricService,
            ITicketCreator ticketCreator,
            ILogsCollector logsCollector,
            ScreenRecorder screenRecorder,
            string workDirectory)
        {
            _dispatcher = dispatcher;
            _metricService = metricService;
            _ticketCreator = ticketCreator;
            _logsCollector = logsCollector;
            _screenRecorder = screenRecorder;
            _workDirectory = workDirectory;
        }

        /// <summary>
        /// Brings the window forward when it is open already.
        /// </summary>
        public void Show()
        {
            if (_window != null)
            {
                _window.Activate();
                return;
            }

            var flow = new LogsCollectionFlow(this, _dispatcher, _metricService, _ticketCreator, _logsCollector, _screenRecorder, _workDirectory);
            _window = new LogsCollectionWindow(flow.WindowViewModel);
            _window.Closed += (_, _) =>
            {
                // A recording does not outlive the window that shows it.
                _screenRecorder.Stop();
                _window = null;
            };
            flow.Start();
            _window.Show();
        }

        public void Close() => _window?.Close();
    }
}
