using System.Media;

namespace Elvera.Env.Audio.Playback
{
    /// <summary>
    /// Plays the cues with the system's sounds: a suggestion ready with the asterisk, an applied one
    /// with the exclamation.
    /// </summary>
    public class AudioPlayer : IAudioPlayer
    {
        public void PlaySound(AudioResource audio) =>
            (audio == AudioResource.TouchTypistApplied ? SystemSounds.Exclamation : SystemSounds.Asterisk).Play();
    }
}
