using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    /// <summary>
    /// The kind of text formatting to apply.
    /// </summary>
    [JsonConverter(typeof(TextFormatJsonConverter))]
    public enum TextFormat
    {
        /// <summary>
        /// Bold is the default value of an unset TextFormat.
        /// </summary>
        Bold,
        Italic,
        Outline,
        StrikeoutDiagonal,
        StrikeoutHorizontal,
    }
}
