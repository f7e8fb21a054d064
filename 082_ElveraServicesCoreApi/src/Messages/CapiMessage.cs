using Newtonsoft.Json;

namespace Elvera.Services.CoreApi.Messages
{
    /// <summary>
    /// A message to the checking service. The connection numbers each one as it sends it, and a
    /// reply names the same id. Members are written in camelCase.
    /// </summary>
    public abstract class CapiMessage
    {
        [JsonProperty] public int Id { get; set; }
    }
}
