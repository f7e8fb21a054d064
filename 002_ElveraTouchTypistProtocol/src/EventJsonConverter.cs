/*
 * Maps the Event enum to and from its upper-case JSON string form, for example
 * Event.TouchTypistShown to "TOUCH_TYPIST_SHOWN" and back. Read and Write repeat the same six
 * pairs in two switches that must stay in step for a value to round-trip. Read matches
 * case-sensitively and rejects any other string with an ArgumentException.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

#nullable enable

namespace Elvera.TouchTypist.Protocol
{
    public class EventJsonConverter : JsonConverter<Event>
    {
        /// <summary>
        /// Needs the reader on a string token, because GetString throws for other token kinds. A
        /// JSON null becomes a null string that falls to the default case, giving "Bad Event value:
        /// " with nothing after it.
        /// </summary>
        public override Event Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // Try to parse the string into the enum.
            var rawString = reader.GetString();
            switch (rawString)
            {
                case "WRITING_STOPPED":
                    return Event.WritingStopped;
                case "TOUCH_TYPIST_TRIGGER":
                    return Event.TouchTypistTrigger;
                case "TOUCH_TYPIST_APPLY":
                    return Event.TouchTypistApply;
                case "TOUCH_TYPIST_REVERT":
                    return Event.TouchTypistRevert;
                case "TOUCH_TYPIST_SHOWN":
                    return Event.TouchTypistShown;
                case "TOUCH_TYPIST_SKIP":
                    return Event.TouchTypistSkip;

                // Unknown event type
                default:
                    throw new ArgumentException($"Bad Event value: {rawString}");
            }
        }

        public override void Write(
            Utf8JsonWriter writer,
            Event value,
            JsonSerializerOptions options)
        {
            // Writes the chosen text as a quoted JSON string through the serializer. For example,
            // Event.TouchTypistSkip becomes "TOUCH_TYPIST_SKIP", which Read maps back to the same
            // member.
            switch (value)
            {
                case Event.WritingStopped:
                    JsonSerializer.Serialize(writer, "WRITING_STOPPED", options);
                    break;
                case Event.TouchTypistTrigger:
                    JsonSerializer.Serialize(writer, "TOUCH_TYPIST_TRIGGER", options);
                    break;
                case Event.TouchTypistApply:
                    JsonSerializer.Serialize(writer, "TOUCH_TYPIST_APPLY", options);
                    break;
                case Event.TouchTypistRevert:
                    JsonSerializer.Serialize(writer, "TOUCH_TYPIST_REVERT", options);
                    break;
                case Event.TouchTypistShown:
                    JsonSerializer.Serialize(writer, "TOUCH_TYPIST_SHOWN", options);
                    break;
                case Event.TouchTypistSkip:
                    JsonSerializer.Serialize(writer, "TOUCH_TYPIST_SKIP", options);
                    break;
            }
        }
    }
}
