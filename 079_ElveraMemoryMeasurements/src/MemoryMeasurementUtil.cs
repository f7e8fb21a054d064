using System;
using System.IO;
using System.Threading;

namespace Elvera.MemoryMeasurements
{
    public static class MemoryMeasurementUtil
    {
        /// <summary>
        /// Returns true once the file opens with no sharing, false when the timeout passes first. A
        /// missing file throws FileNotFoundException, an IOException, so it is retried until
        /// timeout.
        /// </summary>
        public static bool WaitForFileReady(string filePath, TimeSpan timeout)
        {
            var startTime = DateTime.UtcNow;
            // A zero or negative timeout skips the loop and returns false without trying to open.
            while (DateTime.UtcNow < startTime + timeout)
            {
                try
                {
                    using FileStream _ = new(filePath, FileMode.Open, FileAccess.Read, FileShare.None);
                    // File exists and no other process is using it; safe to assume the file is ready
                    return true;
                }
                catch (IOException)
                {
                    // File is in use, wait and retry
                    Thread.Sleep(50);
                }
                catch (UnauthorizedAccessException)
                {
                    // File in Use. Retry after a short delay
                    Thread.Sleep(50);
                }
            }
            return false; // Timeout
        }
    }
}
