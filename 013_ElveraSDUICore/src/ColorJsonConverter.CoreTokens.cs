/*
 * Converts each of the 56 Color members to a kebab-case token and back. The enum name is split
 * before each capital and before the trailing number, lowercased and joined with hyphens, so
 * CoreNeutral90 becomes "core-neutral-90" and CoreYellow1 becomes "core-yellow-1". Read looks the
 * token up in one string switch and throws on anything else; Write runs the same pairs the other
 * way. Both switches list the families in enum order, blue through yellow, which makes a missing
 * or misspelled pair easy to spot by comparing them side by side.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    public class ColorJsonConverter : JsonConverter<Color>
    {
        /// <summary>
        /// Returns the member whose token equals the input exactly; the comparison is ordinal and
        /// case-sensitive, so "Core-Blue-1" or "core-blue-1 " with a trailing space is rejected.
        /// </summary>
        public override Color Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // The token is read as a JSON string through the serializer, so numbers or objects
            // fail inside this call; hex codes or other color text are not parsed, only the exact
            // token names below.
            var value = JsonSerializer.Deserialize<string>(ref reader, options);
            switch (value)
            {
                // Blue steps are 1, then 10 through 60 in tens, seven tokens in all; "core-blue-5"
                // or "core-blue-01" are not steps and fall through to the throw.
                case "core-blue-1":
                    return Color.CoreBlue1;

                // Two-digit steps keep their digits together: CoreBlue10 is "core-blue-10", and
                // nothing maps "core-blue-1-0" or "core-blue10".
                case "core-blue-10":
                    return Color.CoreBlue10;

                case "core-blue-20":
                    return Color.CoreBlue20;

                case "core-blue-30":
                    return Color.CoreBlue30;

                case "core-blue-40":
                    return Color.CoreBlue40;

                case "core-blue-50":
                    return Color.CoreBlue50;

                case "core-blue-60":
                    return Color.CoreBlue60;

                // Cyan has the same seven steps as blue, 1 and 10 to 60.
                case "core-cyan-1":
                    return Color.CoreCyan1;

                case "core-cyan-10":
                    return Color.CoreCyan10;

                case "core-cyan-20":
                    return Color.CoreCyan20;

                case "core-cyan-30":
                    return Color.CoreCyan30;

                case "core-cyan-40":
                    return Color.CoreCyan40;

                case "core-cyan-50":
                    return Color.CoreCyan50;

                case "core-cyan-60":
                    return Color.CoreCyan60;

                // Green adds a 70 step, giving eight tokens: 1 and 10 to 70.
                case "core-green-1":
                    return Color.CoreGreen1;

                case "core-green-10":
                    return Color.CoreGreen10;

                case "core-green-20":
                    return Color.CoreGreen20;

                case "core-green-30":
                    return Color.CoreGreen30;

                case "core-green-40":
                    return Color.CoreGreen40;

                case "core-green-50":
                    return Color.CoreGreen50;

                case "core-green-60":
                    return Color.CoreGreen60;

                // "core-green-70" is the only 70 step outside yellow and neutral; blue, cyan,
                // purple and red have none.
                case "core-green-70":
                    return Color.CoreGreen70;

                // Neutral is the only family with a 0 step and has the longest run, 0, 1 and 10 to
                // 90, eleven tokens; "core-neutral-0" and "core-neutral-1" are separate tokens
                // that map to different members.
                case "core-neutral-0":
                    return Color.CoreNeutral0;

                case "core-neutral-1":
                    return Color.CoreNeutral1;

                case "core-neutral-10":
                    return Color.CoreNeutral10;

                case "core-neutral-20":
                    return Color.CoreNeutral20;

                case "core-neutral-30":
                    return Color.CoreNeutral30;

                case "core-neutral-40":
                    return Color.CoreNeutral40;

                case "core-neutral-50":
                    return Color.CoreNeutral50;

                case "core-neutral-60":
                    return Color.CoreNeutral60;

                case "core-neutral-70":
                    return Color.CoreNeutral70;

                case "core-neutral-80":
                    return Color.CoreNeutral80;

                case "core-neutral-90":
                    return Color.CoreNeutral90;

                // Purple follows the blue pattern: 1 and 10 to 60, seven tokens.
                case "core-purple-1":
                    return Color.CorePurple1;

                case "core-purple-10":
                    return Color.CorePurple10;

                case "core-purple-20":
                    return Color.CorePurple20;

                case "core-purple-30":
                    return Color.CorePurple30;

                case "core-purple-40":
                    return Color.CorePurple40;

                case "core-purple-50":
                    return Color.CorePurple50;

                case "core-purple-60":
                    return Color.CorePurple60;

                // Red also follows the blue pattern, seven tokens from 1 to 60.
                case "core-red-1":
                    return Color.CoreRed1;

                case "core-red-10":
                    return Color.CoreRed10;

                case "core-red-20":
                    return Color.CoreRed20;

                case "core-red-30":
                    return Color.CoreRed30;

                case "core-red-40":
                    return Color.CoreRed40;

                case "core-red-50":
                    return Color.CoreRed50;

                case "core-red-60":
                    return Color.CoreRed60;

                // Yellow runs furthest of the non-neutral families: 1 and 10 to 80, nine tokens,
                // ending with the last enum member.
                case "core-yellow-1":
                    return Color.CoreYellow1;

                case "core-yellow-10":
                    return Color.CoreYellow10;

                case "core-yellow-20":
                    return Color.CoreYellow20;

                case "core-yellow-30":
                    return Color.CoreYellow30;

                case "core-yellow-40":
                    return Color.CoreYellow40;

                case "core-yellow-50":
                    return Color.CoreYellow50;

                case "core-yellow-60":
                    return Color.CoreYellow60;

                case "core-yellow-70":
                    return Color.CoreYellow70;

                case "core-yellow-80":
                    return Color.CoreYellow80;
            }
            // Reached for any token not listed, including a JSON null, which arrives as a null
            // string; the message shows the offending text, empty for null.
            throw new ArgumentException($"Bad Color value: {value}");
        }

        /// <summary>
        /// Writes the token as a JSON string through the serializer with the caller's options, so
        /// the output is the quoted name, for example Color.CoreRed40 gives "core-red-40".
        /// </summary>
        public override void Write(
            Utf8JsonWriter writer,
            Color value,
            JsonSerializerOptions options)
        {
            // The switch is on the enum value itself; each case writes exactly one string token
            // and then breaks, so one call emits one JSON value.
            switch (value)
            {
                // Blue cases mirror the blue Read cases one to one; changing a token here without
                // changing Read breaks the round trip for that member.
                case Color.CoreBlue1:
                    JsonSerializer.Serialize(writer, "core-blue-1", options);
                    break;

                case Color.CoreBlue10:
                    JsonSerializer.Serialize(writer, "core-blue-10", options);
                    break;

                case Color.CoreBlue20:
                    JsonSerializer.Serialize(writer, "core-blue-20", options);
                    break;

                case Color.CoreBlue30:
                    JsonSerializer.Serialize(writer, "core-blue-30", options);
                    break;

                case Color.CoreBlue40:
                    JsonSerializer.Serialize(writer, "core-blue-40", options);
                    break;

                case Color.CoreBlue50:
                    JsonSerializer.Serialize(writer, "core-blue-50", options);
                    break;

                case Color.CoreBlue60:
                    JsonSerializer.Serialize(writer, "core-blue-60", options);
                    break;

                // Cyan pairs, with the same steps as blue.
                case Color.CoreCyan1:
                    JsonSerializer.Serialize(writer, "core-cyan-1", options);
                    break;

                case Color.CoreCyan10:
                    JsonSerializer.Serialize(writer, "core-cyan-10", options);
                    break;

                case Color.CoreCyan20:
                    JsonSerializer.Serialize(writer, "core-cyan-20", options);
                    break;

                case Color.CoreCyan30:
                    JsonSerializer.Serialize(writer, "core-cyan-30", options);
                    break;

                case Color.CoreCyan40:
                    JsonSerializer.Serialize(writer, "core-cyan-40", options);
                    break;

                case Color.CoreCyan50:
                    JsonSerializer.Serialize(writer, "core-cyan-50", options);
                    break;

                case Color.CoreCyan60:
                    JsonSerializer.Serialize(writer, "core-cyan-60", options);
                    break;

                // Green pairs, including the 70 step that blue and cyan lack.
                case Color.CoreGreen1:
                    JsonSerializer.Serialize(writer, "core-green-1", options);
                    break;

                case Color.CoreGreen10:
                    JsonSerializer.Serialize(writer, "core-green-10", options);
                    break;

                case Color.CoreGreen20:
                    JsonSerializer.Serialize(writer, "core-green-20", options);
                    break;

                case Color.CoreGreen30:
                    JsonSerializer.Serialize(writer, "core-green-30", options);
                    break;

                case Color.CoreGreen40:
                    JsonSerializer.Serialize(writer, "core-green-40", options);
                    break;

                case Color.CoreGreen50:
                    JsonSerializer.Serialize(writer, "core-green-50", options);
                    break;

                case Color.CoreGreen60:
                    JsonSerializer.Serialize(writer, "core-green-60", options);
                    break;

                case Color.CoreGreen70:
                    JsonSerializer.Serialize(writer, "core-green-70", options);
                    break;

                // Neutral pairs from 0 through 90; 0 and 1 stay separate tokens here as in Read.
                case Color.CoreNeutral0:
                    JsonSerializer.Serialize(writer, "core-neutral-0", options);
                    break;

                case Color.CoreNeutral1:
                    JsonSerializer.Serialize(writer, "core-neutral-1", options);
                    break;

                case Color.CoreNeutral10:
                    JsonSerializer.Serialize(writer, "core-neutral-10", options);
                    break;

                case Color.CoreNeutral20:
                    JsonSerializer.Serialize(writer, "core-neutral-20", options);
                    break;

                case Color.CoreNeutral30:
                    JsonSerializer.Serialize(writer, "core-neutral-30", options);
                    break;

                case Color.CoreNeutral40:
                    JsonSerializer.Serialize(writer, "core-neutral-40", options);
                    break;

                case Color.CoreNeutral50:
                    JsonSerializer.Serialize(writer, "core-neutral-50", options);
                    break;

                case Color.CoreNeutral60:
                    JsonSerializer.Serialize(writer, "core-neutral-60", options);
                    break;

                case Color.CoreNeutral70:
                    JsonSerializer.Serialize(writer, "core-neutral-70", options);
                    break;

                case Color.CoreNeutral80:
                    JsonSerializer.Serialize(writer, "core-neutral-80", options);
                    break;

                case Color.CoreNeutral90:
                    JsonSerializer.Serialize(writer, "core-neutral-90", options);
                    break;

                // Purple pairs, 1 and 10 to 60.
                case Color.CorePurple1:
                    JsonSerializer.Serialize(writer, "core-purple-1", options);
                    break;

                case Color.CorePurple10:
                    JsonSerializer.Serialize(writer, "core-purple-10", options);
                    break;

                case Color.CorePurple20:
                    JsonSerializer.Serialize(writer, "core-purple-20", options);
                    break;

                case Color.CorePurple30:
                    JsonSerializer.Serialize(writer, "core-purple-30", options);
                    break;

                case Color.CorePurple40:
                    JsonSerializer.Serialize(writer, "core-purple-40", options);
                    break;

                case Color.CorePurple50:
                    JsonSerializer.Serialize(writer, "core-purple-50", options);
                    break;

                case Color.CorePurple60:
                    JsonSerializer.Serialize(writer, "core-purple-60", options);
                    break;

                // Red pairs, 1 and 10 to 60.
                case Color.CoreRed1:
                    JsonSerializer.Serialize(writer, "core-red-1", options);
                    break;

                case Color.CoreRed10:
                    JsonSerializer.Serialize(writer, "core-red-10", options);
                    break;

                case Color.CoreRed20:
                    JsonSerializer.Serialize(writer, "core-red-20", options);
                    break;

                case Color.CoreRed30:
                    JsonSerializer.Serialize(writer, "core-red-30", options);
                    break;

                case Color.CoreRed40:
                    JsonSerializer.Serialize(writer, "core-red-40", options);
                    break;

                case Color.CoreRed50:
                    JsonSerializer.Serialize(writer, "core-red-50", options);
                    break;

                case Color.CoreRed60:
                    JsonSerializer.Serialize(writer, "core-red-60", options);
                    break;

                // Yellow pairs up to 80; CoreYellow80 is the last case and the last enum member.
                case Color.CoreYellow1:
                    JsonSerializer.Serialize(writer, "core-yellow-1", options);
                    break;

                case Color.CoreYellow10:
                    JsonSerializer.Serialize(writer, "core-yellow-10", options);
                    break;

                case Color.CoreYellow20:
                    JsonSerializer.Serialize(writer, "core-yellow-20", options);
                    break;

                case Color.CoreYellow30:
                    JsonSerializer.Serialize(writer, "core-yellow-30", options);
                    break;

                case Color.CoreYellow40:
                    JsonSerializer.Serialize(writer, "core-yellow-40", options);
                    break;

                case Color.CoreYellow50:
                    JsonSerializer.Serialize(writer, "core-yellow-50", options);
                    break;

                case Color.CoreYellow60:
                    JsonSerializer.Serialize(writer, "core-yellow-60", options);
                    break;

                case Color.CoreYellow70:
                    JsonSerializer.Serialize(writer, "core-yellow-70", options);
                    break;

                case Color.CoreYellow80:
                    JsonSerializer.Serialize(writer, "core-yellow-80", options);
                    break;
            }
        }
    }
}
