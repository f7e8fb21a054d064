/*
 * Backs the screen shown after a recording ends and exposes one command that opens a fixed editor
 * address in the browser. Running the command counts the open in the local metric logger, reports
 * the click to the business metric tracker, and then hands the address to the injected web helper.
 */
using System.Windows.Input;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Tracking;
using Elvera.Tracking.Metrics;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Utils;

namespace Elvera.Voice.AVI.UI.RecordingFinished
{
    public class RecordingFinishedScreenViewModel : ViewModelBase
    {
        /// <summary>
        /// Fixed address passed unchanged to the web helper. Nothing is added to it at run time.
        /// </summary>
        private const string _aiEditorUrl = "https://docs.example/newdoc?agentId=notetaker";
        
        private readonly MetricLogger<VoiceMetrics> _metricLogger = MetricLoggerManager.GetMetricLogger<VoiceMetrics>(false);
        
        private readonly IWebHelper _webHelper;
        
        private readonly IVoiceBusinessMetricTracker _metricsTracker;

        private ICommand _openAiEditorCommand;
        
        public RecordingFinishedScreenViewModel(IWebHelper webHelper, IVoiceBusinessMetricTracker metricsTracker)
        {
            _webHelper = webHelper;
            _metricsTracker = metricsTracker;
        }
        
        public ICommand OpenAiEditorCommand =>
            GetCommand(ref _openAiEditorCommand,
                () => OpenAIEditor());
        
        private void OpenAIEditor()
        {
            _metricLogger.Increment(VoiceMetrics.AiEditor_NoteTaker_Open);
            _metricsTracker.VoiceOpenAIEditorClick();
            
            _webHelper.OpenUrlInBrowser(_aiEditorUrl);
        }
    }
}
