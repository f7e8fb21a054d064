using System;

namespace Elvera.AddIn.Connect
{
    /// <summary>Office refused to close the task pane (it is already gone with its window).</summary>
    public class TaskPaneCloseException : Exception
    {
        public TaskPaneCloseException(Exception inner)
            : base("Couldn't close the task pane.", inner)
        {
        }
    }
}
