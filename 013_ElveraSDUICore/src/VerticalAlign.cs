/*
 * Three vertical alignments, carried in JSON as lowercase strings through the attached converter.
 */
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    [JsonConverter(typeof(VerticalAlignJsonConverter))]
    public enum VerticalAlign
    {
        Bottom,
        Middle,
        Top,
    }
}
