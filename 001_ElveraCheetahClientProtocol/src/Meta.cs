namespace Elvera.CheetahClient.Protocol
{
    /// <summary>
    /// Package metadata: the protocol version, reported to the web view at initialization.
    /// </summary>
    public static class Meta
    {
        public static string ProtocolVersion => "1.0.0";
    }
}
