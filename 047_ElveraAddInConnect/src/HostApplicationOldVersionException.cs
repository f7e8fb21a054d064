using System;
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.Connect
{
    public class HostApplicationOldVersionException : Exception
    {
        public readonly IOfficeApplicationInfo DetectedApplication;

        public HostApplicationOldVersionException(IOfficeApplicationInfo connectedApp)
            : base($"This version of Microsoft Office ({connectedApp?.ApplicationVersion}) is not supported.")
        {
            DetectedApplication = connectedApp;
        }
    }
}
