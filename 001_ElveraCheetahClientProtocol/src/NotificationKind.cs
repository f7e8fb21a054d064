using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    [JsonConverter(typeof(NotificationKindJsonConverter))]
    public enum NotificationKind
    {
        Generic,
        Info,
    }
}
