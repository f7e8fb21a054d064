namespace Elvera.CheetahClient.Protocol
{
    /// <summary>
    /// Text given both as plain text and as a delta.
    /// </summary>
    public interface TextLike
    {
        string Plain { get; }

        object Delta { get; }
    }
}
