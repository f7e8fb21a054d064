/*
 * Three horizontal alignments, kept in JSON as lowercase strings through the attached converter.
 */
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    [JsonConverter(typeof(HorizontalAlignJsonConverter))]
    public enum HorizontalAlign
    {
        Center,
        Left,
        Right,
    }
}
