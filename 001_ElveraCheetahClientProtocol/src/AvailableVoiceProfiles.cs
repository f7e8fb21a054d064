namespace Elvera.CheetahClient.Protocol
{
    /// <summary>
    /// The voice configuration profiles the client offers.
    /// No caller sets its fields, so none are declared.
    /// </summary>
    public class AvailableVoiceProfiles
    {
    }
}
