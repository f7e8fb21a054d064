/*
 * Models each outcome of an update check as a subclass of one abstract base, built through static
 * factory members. Every failure derives from UpdateError and carries its Exception, so callers
 * match on type to choose how to react.
 */
using System;

namespace Elvera.Desktop.Services.AppUpdater
{
    public abstract class UpdateCheckFlow
    {
        /// <summary>
        /// This is an expression-bodied property, so each access returns a new instance. Compare
        /// outcomes by type, not by reference.
        /// </summary>
        public static UpdateCheckFlow IsSameVersion => new SameVersion();

        public static UpdateCheckFlow NewEmptyResponseCheckFlow => new EmptyVersionResponseError();

        public static UpdateCheckFlow NewVersionRequestError(Exception ex) => new VersionRequestError(ex);

        public static UpdateCheckFlow NewFileDownloadError(Exception ex) => new FileDownloadError(ex);

        public static UpdateCheckFlow NewFileVerificationError(Exception ex, string fileName) =>
            new FileVerificationError(ex, fileName);

        public static UpdateCheckFlow NewVersionParsingError(Exception ex) => new VersionParsingError(ex);

        /// <summary>
        /// Outside code cannot create a bare UpdateCheckFlow. The nested outcome types and
        /// factories are the ways to get one.
        /// </summary>
        protected UpdateCheckFlow()
        {
        }

        public class EmptyVersionResponseError : UpdateCheckFlow
        {
        }

        public class SameVersion : UpdateCheckFlow
        {
        }

        public class UpdateError : UpdateCheckFlow
        {
            /// <summary>
            /// Being protected, this constructor means an UpdateError only exists as one of its
            /// specific subclasses.
            /// </summary>
            protected UpdateError(Exception ex)
            {
                Error = ex;
            }

            public Exception Error { get; }
        }

        public class VersionParsingError : UpdateError
        {
            public VersionParsingError(Exception ex) : base(ex)
            {
            }
        }

        public class VersionRequestError : UpdateError
        {
            public VersionRequestError(Exception ex) : base(ex)
            {
            }
        }

        public class FileDownloadError : UpdateError
        {
            public FileDownloadError(Exception ex) : base(ex)
            {
            }
        }

        public class FileVerificationError : UpdateError
        {
            public FileVerificationError(Exception ex, string fileName) : base(ex)
            {
                FileName = fileName;
            }

            /// <summary>
            /// The name passed to NewFileVerificationError, kept with the exception.
            /// </summary>
            public string FileName { get; }
        }
    }
}
