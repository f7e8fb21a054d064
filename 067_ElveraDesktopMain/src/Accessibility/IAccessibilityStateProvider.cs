namespace Elvera.Desktop.Core.Accessibility
{
    public interface IAccessibilityStateProvider
    {
        /// <summary>
        /// A screen reader is running, as the system reports it at the time of the call.
        /// </summary>
        bool IsScreenReaderEnabled { get; }
    }
}
