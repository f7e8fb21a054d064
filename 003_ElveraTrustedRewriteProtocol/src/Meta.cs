namespace Elvera.TrustedRewrite.Protocol
{
    /// <summary>
    /// Protocol meta information.
    /// </summary>
    public static class Meta
    {

        /// Protocol version string.
        public static string ProtocolVersion
        {
            // Version string of this message set; both sides should agree on it.
            get { return "1.0.10"; }
        }
    }
}
