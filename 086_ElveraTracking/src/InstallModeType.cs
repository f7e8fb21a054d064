namespace Elvera.Tracking
{
	/// <summary>
	/// How the installer came to run: a first install, or a manual run over the same or another
	/// version (see TrackingEx.AsString).
	/// </summary>
	public enum InstallModeType
	{
		NewInstall,
		ManualSameVersion,
		ManualDifferentVersion
	}
}
