namespace Elvera.Multitasking
{
    /// <summary>Where a job runs. MainThread: on the Word (dispatcher) thread, at the ticks of the shared timer.</summary>
    public enum ScheduleMode
    {
        MainThread = 0
    }
}
