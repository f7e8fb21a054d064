using Elvera.Voice.AVI.Services.Recorder.Abstractions;
using LanguageExt;

namespace Elvera.Voice.AVI.Services.MainVoice
{
    public class MainVoiceService : IMainVoiceService
    {
        public MainVoiceService(Option<IRecorderService> recorderService)
        {
            RecorderService = recorderService;
        }

        public Option<IRecorderService> RecorderService { get; }
    }
}
