/*
 * Converts ActionLocation values to and from the upper-case JSON strings used on the wire, such as
 * "REVERT_CARD" for ActionLocation.RevertCard. Read and Write hold the same seven string-to-member
 * pairs in two separate switches, so a value only round-trips when both switches list it with
 * identical text. Matching is exact and case-sensitive, and any other string stops deserialization
 * with an ArgumentException.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

#nullable enable

namespace Elvera.TouchTypist.Protocol
{
    public class ActionLocationJsonConverter : JsonConverter<ActionLocation>
    {
        /// <summary>
        /// Expects the reader to be on a JSON string. GetString throws InvalidOperationException
        /// for numbers, objects or other token kinds. A JSON null gives a null string, which
        /// matches no case and reaches the default throw.
        /// </summary>
        public override ActionLocation Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // Try to parse the string into the enum.
            var rawString = reader.GetString();
            switch (rawString)
            {
                case "HOTKEY":
                    return ActionLocation.Hotkey;
                case "CARD":
                    return ActionLocation.Card;
                case "AUTOAPPLY":
                    return ActionLocation.Autoapply;
                case "REVERT_CARD":
                    return ActionLocation.RevertCard;
                case "TEXT_CHANGE":
                    return ActionLocation.TextChange;
                case "TEXT_CHANGE_CMD_Z":
                    return ActionLocation.TextChangeCmdZ;
                case "TOOLTIP":
                    return ActionLocation.Tooltip;

                // Unknown location value
                default:
                    throw new ArgumentException($"Bad ActionLocation value: {rawString}");
            }
        }

        public override void Write(
            Utf8JsonWriter writer,
            ActionLocation value,
            JsonSerializerOptions options)
        {
            // Each branch writes its text as a quoted JSON string through the serializer, so
            // TextChangeCmdZ comes out as "TEXT_CHANGE_CMD_Z", exactly as Read expects it.
            switch (value)
            {
                case ActionLocation.Hotkey:
                    JsonSerializer.Serialize(writer, "HOTKEY", options);
                    break;
                case ActionLocation.Card:
                    JsonSerializer.Serialize(writer, "CARD", options);
                    break;
                case ActionLocation.Autoapply:
                    JsonSerializer.Serialize(writer, "AUTOAPPLY", options);
                    break;
                case ActionLocation.RevertCard:
                    JsonSerializer.Serialize(writer, "REVERT_CARD", options);
                    break;
                case ActionLocation.TextChange:
                    JsonSerializer.Serialize(writer, "TEXT_CHANGE", options);
                    break;
                case ActionLocation.TextChangeCmdZ:
                    JsonSerializer.Serialize(writer, "TEXT_CHANGE_CMD_Z", options);
                    break;
                case ActionLocation.Tooltip:
                    JsonSerializer.Serialize(writer, "TOOLTIP", options);
                    break;
            }
        }
    }
}
