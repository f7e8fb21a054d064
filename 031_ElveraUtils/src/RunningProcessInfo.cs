using System;
using System.Diagnostics;
using System.IO;

namespace Elvera.Utils
{
    /// <summary>
    /// Reads a running process's executable once; a process that is gone or not readable leaves the
    /// path null and the name and description taken from what is known.
    /// </summary>
    public sealed class RunningProcessInfo : IRunningProcessInfo
    {
        public RunningProcessInfo(int processId)
        {
            ProcessId = processId;
            try
            {
                using (var process = Process.GetProcessById(processId))
                {
                    ExecutableName = process.ProcessName;
                    ExecutableFullPath = process.MainModule?.FileName;
                }
            }
            catch (Exception)
            {
                // Elevated or exited processes can't be read.
            }

            if (ExecutableFullPath != null)
            {
                ExecutableName = Path.GetFileName(ExecutableFullPath);
                Description = FileVersionInfo.GetVersionInfo(ExecutableFullPath).FileDescription;
            }

            if (string.IsNullOrEmpty(Description))
            {
                Description = ExecutableName;
            }
        }

        public int ProcessId { get; }

        public string ExecutableName { get; }

        public string ExecutableFullPath { get; }

        public string Description { get; }
    }
}
