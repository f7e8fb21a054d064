/*
 * Sort direction for get messages, written as lowercase JSON strings.
 */
using System.Text.Json.Serialization;

namespace Elvera.StorageClient.Protocol
{
    [JsonConverter(typeof(DirectionJsonConverter))]
    public enum Direction
    {
        Descending,
        Ascending
    }
}
