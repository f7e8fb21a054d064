/*
 * Defines the three-valued feedback result and its converter, which maps each member to a fixed
 * lowercase JSON string and back. The attribute on the enum routes every use of it through this
 * converter.
 */
using System;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace Elvera.vBarFeedback.Protocol;

[JsonConverter(typeof(ProcessFeedbackResultKindJsonConverter))]
public enum ProcessFeedbackResultKind
{
    Success,
    ValidationFail,
    Error,
}

public class ProcessFeedbackResultKindJsonConverter : JsonConverter<ProcessFeedbackResultKind>
{
    /// <summary>
    /// Matching is exact and case-sensitive: "validation_fail" reads as ValidationFail, while
    /// "Success" reaches the last arm and throws ArgumentException with the received text.
    /// </summary>
    public override ProcessFeedbackResultKind Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options) =>
        reader.GetString() switch
                {
                    "success" => ProcessFeedbackResultKind.Success,
                    "validation_fail" => ProcessFeedbackResultKind.ValidationFail,
                    "error" => ProcessFeedbackResultKind.Error,
                    var value => throw new ArgumentException($"Bad ProcessFeedbackResultKind value: {value}"),
                };

    public override void Write(
        Utf8JsonWriter writer,
        ProcessFeedbackResultKind value,
        JsonSerializerOptions options)
    {
        string? serialized = value switch
                {
                    ProcessFeedbackResultKind.Success => "success",
                    ProcessFeedbackResultKind.ValidationFail => "validation_fail",
                    ProcessFeedbackResultKind.Error => "error",
                    _ => null,
                };
        // A value outside the three members, such as (ProcessFeedbackResultKind)7, maps to null,
        // and the method returns without writing anything.
        if (serialized == null)
        {
            return;
        }

        JsonSerializer.Serialize(writer, serialized, options);
    }
}
