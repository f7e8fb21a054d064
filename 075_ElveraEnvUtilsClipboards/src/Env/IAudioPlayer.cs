namespace Elvera.Env.Audio.Playback
{
    public enum AudioResource
    {
        TouchTypistAvailable,
        TouchTypistApplied,
    }

    public interface IAudioPlayer
    {
        void PlaySound(AudioResource audio);
    }
}
