/*
 * Translates AnimationName members to kebab-case JSON strings and back. Each member name is split
 * at its inner capital, lowercased and joined with a hyphen, so SlideLeft travels as "slide-left".
 * The two switches list the same four pairs, so each member written here reads back unchanged.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    public class AnimationNameJsonConverter : JsonConverter<AnimationName>
    {
        public override AnimationName Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // The value is read through the serializer as a string, so a number or object token
            // fails inside this call before any matching.
            var value = JsonSerializer.Deserialize<string>(ref reader, options);
            switch (value)
            {
                case "fade-in":
                    return AnimationName.FadeIn;

                case "fade-out":
                    return AnimationName.FadeOut;

                case "slide-left":
                    return AnimationName.SlideLeft;

                case "slide-right":
                    return AnimationName.SlideRight;
            }
            // Matching is ordinal, so "Fade-In", "fadein" and a JSON null all land here with the
            // offending text in the message.
            throw new ArgumentException($"Bad AnimationName value: {value}");
        }

        public override void Write(
            Utf8JsonWriter writer,
            AnimationName value,
            JsonSerializerOptions options)
        {
            switch (value)
            {
                case AnimationName.FadeIn:
                    JsonSerializer.Serialize(writer, "fade-in", options);
                    break;

                case AnimationName.FadeOut:
                    JsonSerializer.Serialize(writer, "fade-out", options);
                    break;

                case AnimationName.SlideLeft:
                    JsonSerializer.Serialize(writer, "slide-left", options);
                    break;

                case AnimationName.SlideRight:
                    JsonSerializer.Serialize(writer, "slide-right", options);
                    break;
            }
        }
    }
}
