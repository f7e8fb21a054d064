namespace Elvera.Tracking
{
	/// <summary>The hosts the add-in is installed for (see TrackingEx.AsString).</summary>
	public enum InstallProductsType
	{
		Word,
		Outlook,
		Both
	}
}
