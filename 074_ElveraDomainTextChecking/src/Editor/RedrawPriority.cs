namespace Elvera.Domain.TextChecking.Editor
{
    public enum RedrawPriority
    {
        Regular
    }
}
