namespace Elvera.Desktop.Services.AppUpdater;

/// <summary>
/// What the installers of the app's release channel are checked against: the thumbprint of a
/// certificate their signature must chain to; null on a channel whose installers aren't signed.
/// </summary>
public sealed class ReleaseChannelConfiguration
{
    public ReleaseChannelConfiguration(string signerThumbprint)
    {
        SignerThumbprint = signerThumbprint;
    }

    public string SignerThumbprint { get; }
}
