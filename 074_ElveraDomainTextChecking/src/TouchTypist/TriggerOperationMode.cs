namespace Elvera.Domain.TextChecking.TouchTypist
{
    /// <summary>
    /// TriggerPartialRange asks only for the part of the paragraph already sent to the server.
    /// </summary>
    public enum TriggerOperationMode
    {
        TriggerFullRange,
        TriggerPartialRange
    }
}
