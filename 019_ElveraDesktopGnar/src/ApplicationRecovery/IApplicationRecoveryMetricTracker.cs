namespace Elvera.Desktop.Gnar.ApplicationRecovery
{
    /// <summary>
    /// Business metrics of the app's restarts after a crash and of its controlled restarts.
    /// </summary>
    public interface IApplicationRecoveryMetricTracker
    {
        /// <summary>
        /// A new instance was started; isControlled tells a controlled restart from a crash.
        /// </summary>
        void TrackRestartInitiated(string error, bool isControlled);

        void TrackScheduleRestart(bool isSameReasonScheduled, bool isAnyRestartScheduled);

        void TrackCancelScheduledRestart(bool isSameReasonScheduled, bool isAnyRestartScheduled);
    }
}
