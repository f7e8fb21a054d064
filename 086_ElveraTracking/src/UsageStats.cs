namespace Elvera.Tracking
{
	/// <summary>
	/// Plain counters with no synchronisation; concurrent updates need external locking or
	/// Interlocked.
	/// </summary>
	public class UsageStats
	{

		/// <summary>
		/// The total errors count.
		/// </summary>
		public int TotalErrorsCount;

		/// <summary>
		/// The total alerts fixed.
		/// </summary>
		public int TotalAlertsFixed;

		/// <summary>
		/// Count of alert or group of alerts that were shown.
		/// </summary>
		public int TotalAlertsShown;

		/// <summary>
		/// Count of alert or group of alerts that were ignored.
		/// </summary>
		public int TotalAlertsIgnored;

		/// <summary>
		/// Counts Ignore operation undone.
		/// </summary>
		public int TotalIgnoresUndone;

		/// <summary>
		/// Counts Fix operation undone.
		/// </summary>
		public int TotalFixesUndone;
	}
}
