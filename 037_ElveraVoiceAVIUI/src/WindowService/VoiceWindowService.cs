using System;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Utils;
using Elvera.Voice.AVI.Services.MainVoice;

namespace Elvera.Voice.AVI.UI.WindowService
{
    /// <summary>
    /// Shows the voice recording window, each time with a fresh view model, and hides it again.
    /// </summary>
    public class VoiceWindowService : IVoiceWindowService
    {
        private readonly IMainVoiceService _voiceService;
        private readonly IWebHelper _webHelper;
        private readonly IVoiceBusinessMetricTracker _metricsTracker;
        private VoiceRecordingWindow _window;
        private VoiceRecordingWindowViewModel _viewModel;

        public VoiceWindowService(IMainVoiceService voiceService, IWebHelper webHelper, IVoiceBusinessMetricTracker metricsTracker)
        {
            _voiceService = voiceService;
            _webHelper = webHelper;
            _metricsTracker = metricsTracker;
        }

        public event EventHandler<bool> VisibilityChanged;

        public bool IsVisible => _window != null;

        public void Toggle()
        {
            if (_window != null)
            {
                _window.Close();
                return;
            }

            _viewModel = new VoiceRecordingWindowViewModel(_voiceService, _webHelper, _metricsTracker);
            _window = new VoiceRecordingWindow(_viewModel);
            _window.Closed += OnWindowClosed;
            _window.Show();
            VisibilityChanged?.Invoke(this, true);
        }

        public void Dispose() => _window?.Close();

        /// <summary>
        /// The window closes through Toggle, its view model's hide command or the user.
        /// </summary>
        private void OnWindowClosed(object sender, EventArgs e)
        {
            _window.Closed -= OnWindowClosed;
            _window = null;
            _viewModel.Dispose();
            _viewModel = null;
            VisibilityChanged?.Invoke(this, false);
        }
    }
}
