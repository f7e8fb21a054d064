namespace Elvera.Multitasking
{
    /// <summary>The priority a caller gives to posted work.</summary>
    public enum SchedulePriority
    {
        Normal = 0
    }
}
