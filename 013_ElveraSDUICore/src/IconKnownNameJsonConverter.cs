/*
 * Converts IconKnownName to its JSON string and back. Single-word members become their lowercase
 * name, for example Gear as "gear", and two-word members are hyphen-joined, so ExternalLink is
 * "external-link" and ArrowLeft is "arrow-left". Both switches list the sixteen pairs in the same
 * order, which is not the enum's alphabetical order; the order has no effect on the result since
 * each case matches one exact string.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    public class IconKnownNameJsonConverter : JsonConverter<IconKnownName>
    {
        /// <summary>
        /// Returns the member for an exact, case-sensitive match of the incoming string; there is
        /// no fallback member for names outside the list.
        /// </summary>
        public override IconKnownName Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // Read as a JSON string through the serializer, so a number or object token fails here
            // before matching.
            var value = JsonSerializer.Deserialize<string>(ref reader, options);
            switch (value)
            {
                // Case order follows Write below rather than the enum, so a new icon needs a pair
                // added in both switches.
                case "clarity":
                    return IconKnownName.Clarity;

                case "close":
                    return IconKnownName.Close;

                case "correctness":
                    return IconKnownName.Correctness;

                case "delivery":
                    return IconKnownName.Delivery;

                case "diamond":
                    return IconKnownName.Diamond;

                case "dictionary":
                    return IconKnownName.Dictionary;

                case "engagement":
                    return IconKnownName.Engagement;

                // The only single-token names with a hyphen are "external-link", "arrow-left" and
                // "arrow-right"; "externalLink" or "external_link" do not match.
                case "external-link":
                    return IconKnownName.ExternalLink;

                case "gear":
                    return IconKnownName.Gear;

                // "info" and "ignore" appear here in reverse alphabetical order; both are still
                // matched exactly.
                case "info":
                    return IconKnownName.Info;

                case "ignore":
                    return IconKnownName.Ignore;

                case "sensitivity":
                    return IconKnownName.Sensitivity;

                // "arrow-left" and "arrow-right" sit apart in this list, after "sensitivity" and
                // after "feedback"; the position does not matter for matching.
                case "arrow-left":
                    return IconKnownName.ArrowLeft;

                case "sparkles":
                    return IconKnownName.Sparkles;

                case "feedback":
                    return IconKnownName.Feedback;

                case "arrow-right":
                    return IconKnownName.ArrowRight;
            }
            // Any unlisted name, or a JSON null read as a null string, raises ArgumentException
            // with that text.
            throw new ArgumentException($"Bad IconKnownName value: {value}");
        }

        /// <summary>
        /// Writes the icon's token as a JSON string with the caller's options, for example Sparkles
        /// as "sparkles".
        /// </summary>
        public override void Write(
            Utf8JsonWriter writer,
            IconKnownName value,
            JsonSerializerOptions options)
        {
            // Each of the sixteen members has its own case that writes one string and breaks.
            switch (value)
            {
                case IconKnownName.Clarity:
                    JsonSerializer.Serialize(writer, "clarity", options);
                    break;

                case IconKnownName.Close:
                    JsonSerializer.Serialize(writer, "close", options);
                    break;

                case IconKnownName.Correctness:
                    JsonSerializer.Serialize(writer, "correctness", options);
                    break;

                case IconKnownName.Delivery:
                    JsonSerializer.Serialize(writer, "delivery", options);
                    break;

                case IconKnownName.Diamond:
                    JsonSerializer.Serialize(writer, "diamond", options);
                    break;

                case IconKnownName.Dictionary:
                    JsonSerializer.Serialize(writer, "dictionary", options);
                    break;

                case IconKnownName.Engagement:
                    JsonSerializer.Serialize(writer, "engagement", options);
                    break;

                // Uses the same hyphenated text Read expects, so ExternalLink round-trips through
                // "external-link".
                case IconKnownName.ExternalLink:
                    JsonSerializer.Serialize(writer, "external-link", options);
                    break;

                case IconKnownName.Gear:
                    JsonSerializer.Serialize(writer, "gear", options);
                    break;

                case IconKnownName.Info:
                    JsonSerializer.Serialize(writer, "info", options);
                    break;

                case IconKnownName.Ignore:
                    JsonSerializer.Serialize(writer, "ignore", options);
                    break;

                case IconKnownName.Sensitivity:
                    JsonSerializer.Serialize(writer, "sensitivity", options);
                    break;

                // Arrow tokens keep the hyphen here as in Read: ArrowLeft writes "arrow-left",
                // ArrowRight writes "arrow-right".
                case IconKnownName.ArrowLeft:
                    JsonSerializer.Serialize(writer, "arrow-left", options);
                    break;

                case IconKnownName.Sparkles:
                    JsonSerializer.Serialize(writer, "sparkles", options);
                    break;

                case IconKnownName.Feedback:
                    JsonSerializer.Serialize(writer, "feedback", options);
                    break;

                case IconKnownName.ArrowRight:
                    JsonSerializer.Serialize(writer, "arrow-right", options);
                    break;
            }
        }
    }
}
