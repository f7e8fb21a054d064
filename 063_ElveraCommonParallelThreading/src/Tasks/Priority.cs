namespace Elvera.Common.Parallel.Tasks
{
    /// <summary>
    /// Order of work on a priority thread: Critical work runs before Regular work posted earlier.
    /// </summary>
    public enum Priority
    {
        Regular,
        Critical,
    }
}
