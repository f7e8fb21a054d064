/*
 * Returned, not thrown, by the version cleanup when the running executable's folder has no parent
 * directory to search.
 */
using System;

namespace Elvera.Desktop.Services.ApplicationUpdateFileManagement.Exceptions
{
    public class ApplicationVersionsDirectoryNotFoundException : Exception
    {
        public const string ErrorMessage = "Application versions directory not found.";

        public ApplicationVersionsDirectoryNotFoundException()
            : base(ErrorMessage)
        {
        }
    }
}
