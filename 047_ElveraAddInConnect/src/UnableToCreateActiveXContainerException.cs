using System;

namespace Elvera.AddIn.Connect
{
    /// <summary>Office could not create the task pane's ActiveX container (it is not registered).</summary>
    public class UnableToCreateActiveXContainerException : Exception
    {
        public UnableToCreateActiveXContainerException(string progId, Exception inner)
            : base($"Unable to create the ActiveX container {progId}.", inner)
        {
        }
    }
}
