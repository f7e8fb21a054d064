/*
 * Drives the live recording screen from an optional recorder service. Each IsRecordingChanged
 * event either subscribes to the current recording's transcript and visualization streams or tears
 * them down. Transcript updates are folded into a rolling window of at most three lines,
 * marshalled to the dispatcher and copied into Transcripts. Visualization frames go straight to
 * Visualizer. A DispatcherTimer only re-raises the RecordingElapsed notification so that its
 * getter recomputes the value. Dispose releases the event handler, the subscriptions and the
 * timer. Without a service, every action does nothing and the screen reads as not recording.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using Elvera.Tracking;
using Elvera.Tracking.Metrics;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Voice.AVI.Services.MainVoice;
using Elvera.Voice.AVI.Services.Recorder.Abstractions;
using Elvera.Voice.AVI.Services.Recorder.Consumers.Transcription;
using Elvera.Voice.AVI.Services.Recorder.Consumers.Visualization;
using Elvera.Voice.AVI.Services.Recorder.Recorder;
using Elvera.Voice.AVI.UI.MainWindow.ActiveRecording.Transcriptions;
using Elvera.Voice.AVI.UI.MainWindow;
using LanguageExt;
using static LanguageExt.Prelude;
using Unit = System.Reactive.Unit;

namespace Elvera.Voice.AVI.UI.ActiveRecording
{
    public class ActiveRecordingScreenViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Metric logger used for the interactive recording start and stop counters.
        /// </summary>
        private readonly MetricLogger<VoiceMetrics> _metricLogger = MetricLoggerManager.GetMetricLogger<VoiceMetrics>(false);
        
        /// <summary>
        /// Bound list of at most three transcript lines. UpdateTranscripts rebuilds it in full on
        /// every accumulated update.
        /// </summary>
        public ObservableCollection<TranscriptLineViewModel> Transcripts { get; } = new ObservableCollection<TranscriptLineViewModel>();

        public AudioVisualizerViewModel Visualizer { get; } = new AudioVisualizerViewModel();

        /// <summary>
        /// Each subscription is None while nothing is attached. The Detach methods dispose it and
        /// reset it to None, so attaching again never leaves two live subscriptions.
        /// </summary>
        private Option<IDisposable> _transcriptsSubscription = None;
        private Option<IDisposable> _visualizationSubscription = None;

        /// <summary>
        /// Backing field passed by ref to GetCommand for ToggelRecordingCommand.
        /// </summary>
        private ICommand _toggleRecordingCommand;

        /// <summary>
        /// Created on the first start and reused afterwards. Stopping only disables it.
        /// </summary>
        private Option<DispatcherTimer> _recordingTimer = None;
        private Option<IRecorderService> _recorderService = None;

        public ActiveRecordingScreenViewModel(IMainVoiceService voiceService)
        {
            // The service is optional. With None, no handler is attached and every later call on
            // this view model does nothing.
            _recorderService = voiceService.RecorderService;
            
            _recorderService.Iter(service => { service.IsRecordingChanged += RecorderServiceOnIsRecordingChanged; });
        }

        /// <summary>
        /// Runs on every change of the service's recording state. The event carries no state, so
        /// the handler reads IsRecording from the service again. It then either attaches both
        /// streams and starts the timer, or detaches them, stops the timer and clears the
        /// transcript list.
        /// </summary>
        private void RecorderServiceOnIsRecordingChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged(nameof(ToggleRecordingLabel));

            var isRecording = _recorderService.Map(s => s.IsRecording).IfNone(false);
            if (isRecording)
            {
                AttachTranscription();
                AttachVisualization();

                StartRecordingTimer();
            }
            else
            {
                DetachTranscription();
                DetachVisualization();

                StopRecordingTimer();

                // An empty list clears Transcripts, so the next recording starts blank.
                UpdateTranscripts(new List<TranscriptLineDto>());
            }
            
            // Raised after the attach or detach, so bindings see the settled state and, after a
            // stop, the final elapsed time.
            NotifyPropertyChanged(nameof(IsRecording));
            NotifyPropertyChanged(nameof(RecordingElapsed));
        }
        
        public ICommand ToggelRecordingCommand =>
            GetCommand(ref _toggleRecordingCommand,
                () => ToggleRecording());

        /// <summary>
        /// Always uses the interactive default settings. The start metric is counted only if the
        /// service reports recording once StartRecording returns. The timer call here is harmless
        /// to repeat: the state-change handler starts it as well, and StartRecordingTimer ignores a
        /// call while the timer is running.
        /// </summary>
        public void StartRecording()
        {
            var settings = RecordingSettingsPresets.DefaultInteractive();
            
            _recorderService.Iter(service =>
            {
                service.StartRecording(settings);
                if (service.IsRecording)
                {
                    _metricLogger.Increment(VoiceMetrics.InteractiveRecording_Start);
                }
            });
            

            StartRecordingTimer();
        }

        /// <summary>
        /// The stop metric is counted before the service call, whether or not a service exists or
        /// was recording. Teardown happens in the IsRecordingChanged handler, not here.
        /// </summary>
        public void StopRecording()
        {
            _metricLogger.Increment(VoiceMetrics.InteractiveRecording_Stop);
            
            _recorderService.Iter(service => { service.StopRecording(); });
        }

        private void ToggleRecording()
        {
            // With no service this reads false, so toggling calls StartRecording, whose service
            // call is then skipped.
            var isRecording = _recorderService.Map(s => s.IsRecording).IfNone(false);
            if (isRecording)
                StopRecording();
            else
                StartRecording();
        }

        /// <summary>
        /// Subscribes only when a current recording exists and exposes a transcription. Otherwise
        /// nothing changes.
        /// </summary>
        private void AttachTranscription()
        {
            var recording = CurrentRecording;
            recording.Bind(r => r.Transcription)
                     .Iter(t =>
                      {
                          // Defensive: ensure no previous subscription is left attached
                          DetachTranscription();

                          // Scan copies the previous list for each update instead of adding to it.
                          // While the last line is open (not final), an update replaces that
                          // line's text and final flag, and the line keeps the timestamp of its
                          // first update. After a final line, the update opens a new line with its
                          // own timestamp.
                          var accumulatedUpdates = t.TranscriptUpdates
                                                    .Scan(
                                                        new List<TranscriptLineDto>(),
                                                        (acc, dto) =>
                                                        {
                                                            var items = new List<TranscriptLineDto>(acc);

                                                            if (items.Count == 0)
                                                            {
                                                                items.Add(new TranscriptLineDto
                                                                {
                                                                    Timestamp = dto.Timestamp,
                                                                    Text = dto.Text,
                                                                    IsFinal = dto.IsFinal,
                                                                });
                                                            }
                                                            else
                                                            {
                                                                var lastIndex = items.Count - 1;
                                                                var last = items[lastIndex];

                                                                // Example: the last line reads 'Hel' and is open,
                                                                // and an update 'Hello' arrives marked final. The
                                                                // same line now reads 'Hello' and is final, so the
                                                                // next update starts a new line.
                                                                if (!last.IsFinal)
                                                                {
                                                                    // Update the open line
                                                                    last.Text = dto.Text ?? string.Empty;
                                                                    last.IsFinal = dto.IsFinal;
                                                                    items[lastIndex] = last;
                                                                }
                                                                else
                                                                {
                                                                    // Start a new open line
                                                                    items.Add(new TranscriptLineDto
                                                                    {
                                                                        Timestamp = dto.Timestamp,
                                                                        Text = dto.Text,
                                                                        IsFinal = dto.IsFinal,
                                                                    });
                                                                }
                                                            }

                                                            // Keep only the last 3 lines
                                                            if (items.Count > 3)
                                                            {
                                                                // Example: lines A, B and C are all final and D
                                                                // arrives. That gives A, B, C, D with a count of 4,
                                                                // and GetRange(1, 3) keeps B, C, D.
                                                                items = items.GetRange(items.Count - 3, 3);
                                                            }

                                                            return items;
                                                        })
                                                    .Select(list => (IReadOnlyList<TranscriptLineDto>)list.AsReadOnly());

                          // ObserveOnDispatcher targets the dispatcher current on the thread
                          // running this method, so UpdateTranscripts changes the bound collection
                          // on that dispatcher.
                          _transcriptsSubscription = Some(accumulatedUpdates
                             .ObserveOnDispatcher()
                             .Subscribe(UpdateTranscripts));
                      });
        }

        /// <summary>
        /// None when there is no service or the service has no current recording.
        /// </summary>
        private Option<IRecorder> CurrentRecording =>
            _recorderService.Bind(s => s.CurrentRecording);

        private void DetachTranscription()
        {
            _transcriptsSubscription.Iter(sub => sub.Dispose());
            _transcriptsSubscription = None;
        }

        /// <summary>
        /// Same pattern as AttachTranscription. It needs a current recording with a visualization
        /// stream and drops any earlier subscription first.
        /// </summary>
        private void AttachVisualization()
        {
            var recording = CurrentRecording;
            recording.Bind(r => r.Visualization)
                     .Iter(v =>
                      {
                          // Defensive: ensure no previous subscription is left attached
                          DetachVisualization();

                          // Each frame goes to the visualizer on the dispatcher. Nothing is
                          // accumulated here.
                          _visualizationSubscription = Some(v.VisualizationFrames
                                                            .ObserveOnDispatcher()
                                                            .Subscribe(
                                                                 (VisualizationFrame frame) =>
                                                                 {
                                                                     Visualizer.UpdateFromFrame(frame);
                                                                 }));
                      });
        }

        /// <summary>
        /// Resets the visualizer even when nothing was subscribed. The defensive detach in
        /// AttachVisualization therefore also clears it before new frames arrive.
        /// </summary>
        private void DetachVisualization()
        {
            _visualizationSubscription.Iter(sub => sub.Dispose());
            _visualizationSubscription = None;
            Visualizer.Reset();
        }

        /// <summary>
        /// Replaces the whole collection per update. Bindings see a clear followed by up to three
        /// additions.
        /// </summary>
        private void UpdateTranscripts(IReadOnlyList<TranscriptLineDto> list)
        {
            Transcripts.Clear();
            foreach (var dto in list)
            {
                Transcripts.Add(TranscriptLineViewModel.From(dto));
            }
        }

        /// <summary>
        /// The label follows the service's state. With no service it shows the start text. The
        /// state-change handler raises its change notification.
        /// </summary>
        public string ToggleRecordingLabel
        {
            get
            {
                return _recorderService.Map(s => s.IsRecording).IfNone(false)
                    ? "Stop recording"
                    : "Start Recording";
            }
        }
        

        public bool IsRecording
        {
            get => _recorderService.Map(s => s.IsRecording).IfNone(false);
        }

        /// <summary>
        /// Empty when there is no service, no current recording or no recording length. Otherwise
        /// it is formatted by FormatElapsed.
        /// </summary>
        public string RecordingElapsed
        {
            get =>
                _recorderService.Bind(rs => rs.CurrentRecording)
                               .Bind(recording => recording.RecordingLength)
                               .Map(FormatElapsed)
                               .IfNone(string.Empty);
        }


        /// <summary>
        /// Unhooks the state-change handler and clears the service first, so a late event cannot
        /// reattach streams and later calls do nothing. Only then are the subscriptions released
        /// and the timer stopped.
        /// </summary>
        public void Dispose()
        {
            _recorderService.Iter(service => { service.IsRecordingChanged -= RecorderServiceOnIsRecordingChanged; });
            _recorderService = None;
            
            DetachTranscription();
            DetachVisualization();
            StopRecordingTimer();
        }
        
        /// <summary>
        /// Example: 5 min 7 s gives '05:07'. 1 h 15 min 5 s has TotalHours 1.25 and gives
        /// '01:15:05'. Hours come from TotalHours, so 26 h shows as '26:…' with no day part.
        /// </summary>
        private string FormatElapsed(TimeSpan ts)
        {
            // Produces mm:ss below one hour and hh:mm:ss from one hour on.
            if (ts.TotalHours >= 1)
                return $"{(int)ts.TotalHours:00}:{ts.Minutes:00}:{ts.Seconds:00}";

            return $"{ts.Minutes:00}:{ts.Seconds:00}";
        }

        /// <summary>
        /// Reuses the existing timer and starts it only if it is stopped, so repeated calls never
        /// create a second timer or a second Tick handler.
        /// </summary>
        private void StartRecordingTimer()
        {
            _recordingTimer.Match(timer =>
            {
                if (!timer.IsEnabled)
                {
                    timer.Start();
                }
            }, () =>
            {
                // A 300 ms interval refreshes the elapsed text about three times a second, enough
                // for a display in whole seconds.
                var timer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromMilliseconds(300),
                };
                timer.Tick += (_, _) =>
                {
                    // Let the getter compute the live value
                    NotifyPropertyChanged(nameof(RecordingElapsed));
                };

                _recordingTimer = Some(timer);
                timer.Start();
            });
        }

        /// <summary>
        /// Keeps the timer for reuse. The notification after stopping lets bindings show the final
        /// elapsed value.
        /// </summary>
        private void StopRecordingTimer()
        {
            _recordingTimer.Iter(timer =>
            {
                if (timer.IsEnabled)
                {
                    timer.Stop();
                }
            });
            
            NotifyPropertyChanged(nameof(RecordingElapsed));
        }
    }
}
