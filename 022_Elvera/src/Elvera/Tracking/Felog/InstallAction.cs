namespace Elvera.Tracking.Felog
{
    /// <summary>What the installer was doing when it failed (see OfficeAddinFelog.InstallerFailedToInstall).</summary>
    public enum InstallAction
    {
        Install,
        Update,
        Uninstall
    }
}
