namespace Elvera.Services.OAuth2.Models
{
    /// <summary>
    /// Status and body of a service's answer; StatusCode is -1 when there is no answer to report.
    /// </summary>
    public class ResponseContent
    {
        public int StatusCode { get; set; }

        public string Content { get; set; }
    }
}
