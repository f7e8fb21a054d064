namespace Elvera.Services.CoreApi.Session
{
    /// <summary>
    /// Where a checking session stands. Active is the first start, Resumed a start after the
    /// connection dropped; both take text.
    /// </summary>
    public enum SessionState
    {
        Idle,
        Connecting,
        Active,
        Reconnecting,
        Resumed,
        Stopped,
    }
}
