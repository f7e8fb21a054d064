/*
 * Sixteen named icons, listed alphabetically, that travel in JSON as lowercase strings, with
 * hyphens between words as in "external-link", through the attached converter.
 */
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    [JsonConverter(typeof(IconKnownNameJsonConverter))]
    public enum IconKnownName
    {
        ArrowLeft,
        ArrowRight,
        Clarity,
        Close,
        Correctness,
        Delivery,
        Diamond,
        Dictionary,
        Engagement,
        ExternalLink,
        Feedback,
        Gear,
        Ignore,
        Info,
        Sensitivity,
        Sparkles,
    }
}
