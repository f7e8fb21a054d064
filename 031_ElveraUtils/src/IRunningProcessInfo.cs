namespace Elvera.Utils
{
    /// <summary>
    /// The process behind a window: its id, executable and description.
    /// </summary>
    public interface IRunningProcessInfo
    {
        int ProcessId { get; }

        /// <summary>
        /// The executable's file name, e.g. "WINWORD.EXE".
        /// </summary>
        string ExecutableName { get; }

        /// <summary>
        /// The executable's full path; null when the process can't be read.
        /// </summary>
        string ExecutableFullPath { get; }

        /// <summary>
        /// The executable's file description, e.g. "Google Chrome".
        /// </summary>
        string Description { get; }
    }
}
