/*
 * Describes a user notification with a kind, text and an optional title, and maps the notification
 * kind to and from the lowercase JSON strings generic and info.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    public class Notification
    {
        [JsonPropertyName("kind")]
        public NotificationKind Kind { get; set; }

        [JsonPropertyName("text")]
        public string Text { get; set; }

        [JsonPropertyName("title")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public string Title { get; set; }
    }

    public class NotificationKindJsonConverter : JsonConverter<NotificationKind>
    {
        public override NotificationKind Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // The value is read as a plain string first, so a JSON null arrives here as null and
            // falls to the default branch.
            string val = JsonSerializer.Deserialize<string>(ref reader, options);
            switch (val)
            {
                case "generic":
                    return NotificationKind.Generic;
                case "info":
                    return NotificationKind.Info;
                // Unknown strings are not mapped to a fallback kind, so a kind other than these
                // two fails the whole read.
                default:
                    throw new ArgumentException($"Bad NotificationKind value: {val}");
            }
        }

        public override void Write(Utf8JsonWriter writer, NotificationKind value, JsonSerializerOptions options)
        {
            // Each kind handled here is written as the same lowercase string that Read accepts, so
            // these two kinds write and read back to the same value.
            switch (value)
            {
                case NotificationKind.Generic:
                {
                    JsonSerializer.Serialize(writer, "generic", options);
                    break;
                }
                case NotificationKind.Info:
                {
                    JsonSerializer.Serialize(writer, "info", options);
                    break;
                }
            }
        }
    }
}
