/*
 * Four animation names, exchanged in JSON as kebab-case strings through the attached converter.
 */
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    [JsonConverter(typeof(AnimationNameJsonConverter))]
    public enum AnimationName
    {
        FadeIn,
        FadeOut,
        SlideLeft,
        SlideRight,
    }
}
