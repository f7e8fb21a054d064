namespace Elvera.Domain.TextChecking.Editor
{
    /// <summary>
    /// Where the caret is put back after a change: Back leaves it after the changed text.
    /// </summary>
    public enum CursorRepositionDirection
    {
        Back
    }
}
