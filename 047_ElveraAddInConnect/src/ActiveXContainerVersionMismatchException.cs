using System;

namespace Elvera.AddIn.Connect
{
    /// <summary>The task pane's ActiveX container is of another version than the add-in expects.</summary>
    public class ActiveXContainerVersionMismatchException : Exception
    {
        public ActiveXContainerVersionMismatchException(Version expected, Version actual)
            : base($"ActiveX container version {actual} does not match the expected version {expected}.")
        {
        }
    }
}
