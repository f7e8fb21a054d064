namespace Elvera.Desktop.Core.Onboarding.AuthorizedHttp
{
    /// <summary>
    /// An HTTP request that the onboarding page asks the app to send with the user's authorization.
    /// </summary>
    public class RequestPayload
    {
        public string? Method { get; set; }

        public string? Url { get; set; }

        public string? Body { get; set; }
    }
}
