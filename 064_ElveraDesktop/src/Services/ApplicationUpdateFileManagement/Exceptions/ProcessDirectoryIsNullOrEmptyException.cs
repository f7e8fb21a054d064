/*
 * Returned by the version cleanup when no directory name can be taken from the running
 * executable's path.
 */
using System;

namespace Elvera.Desktop.Services.ApplicationUpdateFileManagement.Exceptions
{
    public class ProcessDirectoryIsNullOrEmptyException : Exception
    {
        public const string ErrorMessage = "Process directory is null or empty.";

        public ProcessDirectoryIsNullOrEmptyException()
            : base(ErrorMessage)
        {
        }
    }
}
