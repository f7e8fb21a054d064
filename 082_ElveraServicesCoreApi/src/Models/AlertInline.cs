using Newtonsoft.Json;

namespace Elvera.Services.CoreApi.Models
{
    /// <summary>
    /// What an inline card shows for the alert.
    /// </summary>
    public class AlertInline
    {
        [JsonProperty] public string Text { get; private set; }
    }
}
