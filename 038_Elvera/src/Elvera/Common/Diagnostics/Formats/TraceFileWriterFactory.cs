/*
 * Creates trace writers that emit Google trace event JSON into a buffered file in a measurement
 * directory, named after the application start time.
 */
using System;
using System.IO;
using Elvera.Common.Diagnostics.Formats;

namespace Elvera.Common.Diagnostics.Formats
{
    public class TraceFileWriterFactory : ITraceFileWriterFactory
    {
        /// <summary>
        /// The lazy path is resolved only when a writer is first created, not at construction.
        /// </summary>
        private readonly Lazy<string> _measurementDirectory;
        private readonly DateTime _appStartTime;

        public TraceFileWriterFactory(Lazy<string> measurementDirectory, DateTime appStartTime)
        {
            _measurementDirectory = measurementDirectory;
            _appStartTime = appStartTime;
        }

        public ITraceFileWriter CreateWriter()
        {
            return new GoogleTraceEventFileWriter(
                CreateFileOutputStream(".json"),
                true);
        }

        private Stream CreateFileOutputStream(string extension)
        {
            var measurementDirectory = _measurementDirectory.Value;
            // Every writer from one factory targets the same file name, since it depends only on
            // the start time.
            var fileName = _appStartTime.ToString("yyyy-MM-dd-hh-mm-ss") + extension;

            return new BufferedStream(File.Create(Path.Combine(measurementDirectory, fileName)), 4096);
        }
    }
}
