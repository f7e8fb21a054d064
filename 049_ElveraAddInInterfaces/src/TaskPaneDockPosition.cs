namespace Elvera.AddIn.Interfaces
{
    /// <summary>
    /// Where the task pane is docked, as UserTaskPaneSettings.TaskPaneDockPosition keeps it:
    /// Office's MsoCTPDockPosition values.
    /// </summary>
    public static class TaskPaneDockPosition
    {
        public const int Right = 2;
    }
}
