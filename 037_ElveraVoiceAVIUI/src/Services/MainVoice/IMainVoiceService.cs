using Elvera.Voice.AVI.Services.Recorder.Abstractions;
using LanguageExt;

namespace Elvera.Voice.AVI.Services.MainVoice
{
    /// <summary>
    /// The voice features the window uses; the recorder is None where recording is not offered.
    /// </summary>
    public interface IMainVoiceService
    {
        Option<IRecorderService> RecorderService { get; }
    }
}
