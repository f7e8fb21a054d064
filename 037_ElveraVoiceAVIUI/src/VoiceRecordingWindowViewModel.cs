/*
 * Holds the recording window's state. It creates the active-recording and recording-finished
 * screen view models and switches ActiveScreen between them on each IsRecordingChanged event from
 * the optional recorder service. The hide command raises RequestClose so the view closes itself.
 * Dispose unhooks the event and disposes the active-recording screen.
 */
using System;
using System.Windows.Input;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Tracking;
using Elvera.Tracking.Metrics;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Utils;
using Elvera.Voice.AVI.Services.MainVoice;
using Elvera.Voice.AVI.Services.Recorder.Abstractions;
using Elvera.Voice.AVI.UI.ActiveRecording;
using Elvera.Voice.AVI.UI.RecordingFinished;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Voice.AVI.UI
{
    public class VoiceRecordingWindowViewModel : ViewModelBase, IDisposable
    {
        private readonly MetricLogger<VoiceMetrics> _metricLogger = MetricLoggerManager.GetMetricLogger<VoiceMetrics>(false);

        private ICommand _hideCommand;
        private ActiveRecordingScreenViewModel _activeRecordingScreen;
        private RecordingFinishedScreenViewModel _recordingFinishedScreen;

        private Option<IRecorderService> _recorderService = None;
        private ViewModelBase _activeScreen;

        public event EventHandler RequestClose;

        public VoiceRecordingWindowViewModel(IMainVoiceService voiceService, IWebHelper webHelper, IVoiceBusinessMetricTracker metricsTracker)
        {
            // The child subscribes to the same service event in its own constructor, so both view
            // models react to every state change.
            _activeRecordingScreen = new ActiveRecordingScreenViewModel(voiceService);
            _recordingFinishedScreen = new RecordingFinishedScreenViewModel(webHelper, metricsTracker);

            _recorderService = voiceService.RecorderService;

            _recorderService.Iter(service =>
            {
                service.IsRecordingChanged += OnIsRecordingChanged;
            });

            // Shown first whatever the current recording state. App_Show is counted once per
            // construction.
            _activeScreen = _activeRecordingScreen;

            _metricLogger.Increment(VoiceMetrics.App_Show);
        }

        public ActiveRecordingScreenViewModel ActiveRecordingScreen => _activeRecordingScreen;

        public ViewModelBase ActiveScreen
        {
            get => _activeScreen;
            set
            {
                // Reference comparison, so assigning the screen already shown raises no
                // notification.
                if (_activeScreen != value)
                {
                    _activeScreen = value;
                    NotifyPropertyChanged(); // Will notify "ActiveScreen"
                }
            }
        }

        /// <summary>
        /// Not recording selects the finished screen and recording selects the live screen. With no
        /// service the state reads false, so the finished screen is chosen.
        /// </summary>
        private void OnIsRecordingChanged(object sender, EventArgs e)
        {
            var isRecording = _recorderService.Map(s => s.IsRecording).IfNone(false);
            if (!isRecording)
            {
                ActiveScreen = _recordingFinishedScreen;
            }
            else
            {
                ActiveScreen = _activeRecordingScreen;
            }
        }

        public ICommand HideCommand =>
            GetCommand(ref _hideCommand,
                () => HideCommandExecute());

        public void Dispose()
        {
            _recorderService.Iter(service =>
            {
                service.IsRecordingChanged -= OnIsRecordingChanged;
            });

            _recorderService = None;

            // Disposes the child so it drops its event handler, subscriptions and timer. The
            // finished screen is not disposable here and is only released.
            _activeRecordingScreen?.Dispose();
            _activeRecordingScreen = null;
            _recordingFinishedScreen = null;
        }

        /// <summary>
        /// Counts App_Hide and leaves closing to whoever handles RequestClose. If no handler is
        /// attached, nothing closes.
        /// </summary>
        private void HideCommandExecute()
        {
            _metricLogger.Increment(VoiceMetrics.App_Hide);

            RequestClose?.Invoke(this, EventArgs.Empty);
        }
    }
}
