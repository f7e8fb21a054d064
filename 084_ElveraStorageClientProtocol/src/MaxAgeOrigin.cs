/*
 * Origin for a save's maximum age, written as "write" or "read-write".
 */
using System.Text.Json.Serialization;

namespace Elvera.StorageClient.Protocol
{
    [JsonConverter(typeof(MaxAgeOriginJsonConverter))]
    public enum MaxAgeOrigin
    {
        Write,
        ReadWrite
    }
}
