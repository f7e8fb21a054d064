/*
 * Converts GenerationMode to and from the lowercase JSON strings "ideation" and "rewrite", and the
 * enum's JsonConverter attribute applies it wherever the type is serialized. Read throws
 * ArgumentException for any other string.
 */
namespace Elvera.DisposableCheetah.Protocol;

using System;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Converter for generation mode.
/// </summary>
public class GenerationModeJsonConverter : JsonConverter<GenerationMode>
{
    /// <inheritdoc/>
    public override GenerationMode Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // A JSON null comes back as a null string and falls through to the throwing default arm.
        var s = JsonSerializer.Deserialize<string>(ref reader, options);
        return s switch
        {
            "ideation" => GenerationMode.Ideation,
            "rewrite" => GenerationMode.Rewrite,
            _ => throw new ArgumentException($"Bad GenerationMode value: {s}"),
        };
    }

    /// <inheritdoc/>
    public override void Write(Utf8JsonWriter writer, GenerationMode value, JsonSerializerOptions options)
    {
        // Each member writes the same lowercase string that Read accepts, so values round-trip.
        switch (value)
        {
            case GenerationMode.Ideation:
                JsonSerializer.Serialize(writer, "ideation", options);
                break;
            case GenerationMode.Rewrite:
                JsonSerializer.Serialize(writer, "rewrite", options);
                break;
        }
    }
}
