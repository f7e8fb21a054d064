/*
 * Maps each Space member to the JSON string of its rem amount and back, for example D0375 to
 * "0.375" and D1 to "1". Each member name is D followed by the digits of that amount with the
 * decimal point dropped, so D03125 pairs with "0.3125" and D125 with "1.25". On both sides the
 * amount is a JSON string, not a number.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    public class SpaceJsonConverter : JsonConverter<Space>
    {
        public override Space Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // The amount must arrive as a JSON string; a bare number such as 0.5 fails in this
            // string read, and text matching is exact, so "0.50", ".5" or "1.0" reach the throw.
            var value = JsonSerializer.Deserialize<string>(ref reader, options);
            switch (value)
            {
                case "0":
                    return Space.D0;

                case "0.125":
                    return Space.D0125;

                case "0.25":
                    return Space.D025;

                case "0.3125":
                    return Space.D03125;

                case "0.375":
                    return Space.D0375;

                case "0.5":
                    return Space.D05;

                case "0.75":
                    return Space.D075;

                case "1":
                    return Space.D1;

                case "1.25":
                    return Space.D125;
            }
            // A JSON null also ends here, since it reads as a null string and matches no case.
            throw new ArgumentException($"Bad Space value: {value}");
        }

        public override void Write(
            Utf8JsonWriter writer,
            Space value,
            JsonSerializerOptions options)
        {
            // Writes the same text Read accepts, so "1.25" written for D125 reads back as D125 and
            // D0 is written as "0".
            switch (value)
            {
                case Space.D0:
                    JsonSerializer.Serialize(writer, "0", options);
                    break;

                case Space.D0125:
                    JsonSerializer.Serialize(writer, "0.125", options);
                    break;

                case Space.D025:
                    JsonSerializer.Serialize(writer, "0.25", options);
                    break;

                case Space.D03125:
                    JsonSerializer.Serialize(writer, "0.3125", options);
                    break;

                case Space.D0375:
                    JsonSerializer.Serialize(writer, "0.375", options);
                    break;

                case Space.D05:
                    JsonSerializer.Serialize(writer, "0.5", options);
                    break;

                case Space.D075:
                    JsonSerializer.Serialize(writer, "0.75", options);
                    break;

                case Space.D1:
                    JsonSerializer.Serialize(writer, "1", options);
                    break;

                case Space.D125:
                    JsonSerializer.Serialize(writer, "1.25", options);
                    break;
            }
        }
    }
}
