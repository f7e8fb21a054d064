/*
 * Sort key for get messages, written as "creation-time" or "expiration-time".
 */
using System.Text.Json.Serialization;

namespace Elvera.StorageClient.Protocol
{
    [JsonConverter(typeof(OrderByJsonConverter))]
    public enum OrderBy
    {
        CreationTime,
        ExpirationTime
    }
}
