using System;
using System.IO;
using System.Threading;

namespace Elvera.Utils.MemoryMeasurements
{
    public static class MemoryMeasurementUtil
    {
        /// <summary>
        /// Polls every 50 ms until the file opens with FileShare.None, which means no other handle
        /// is open. A missing file throws FileNotFoundException, an IOException, so it is retried
        /// too. A zero or negative timeout returns false without trying.
        /// </summary>
        public static bool WaitForFileReady(string filePath, TimeSpan timeout)
        {
            DateTime start = DateTime.UtcNow;

            while (DateTime.UtcNow - start < timeout)
            {
                try
                {
                    // Try to open the file exclusively - if it succeeds, the file is ready
                    using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        return true;
                    }
                }
                catch (IOException)
                {
                    // File is still being written, wait a bit and try again
                    Thread.Sleep(50);
                }
                catch (UnauthorizedAccessException)
                {
                    // File is still being created/locked, wait a bit and try again
                    Thread.Sleep(50);
                }
            }

            return false;
        }
    }
}
