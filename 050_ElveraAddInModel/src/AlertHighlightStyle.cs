/*
 * Bundles a Word underline style, a short list of underline colors and a background color used to
 * mark alerts, with two fixed presets: one for non-critical alerts and one for all others.
 */
using NetOffice.WordApi.Enums;

namespace Elvera.AddIn.Model
{
    public class AlertHighlightStyle
    {
        /// <summary>
        /// Indexed by an alert tag's underline level, so index 0 is always read; later entries
        /// serve alerts stacked over overlapping ones of the same style.
        /// </summary>
        public readonly WdColor[] UnderlineColors;
        public readonly WdUnderline UnderlineStyle;
        public readonly WdColor HighlightBackgroundColor;

        public AlertHighlightStyle(WdColor[] colors, WdUnderline style, WdColor backColor)
        {
            this.UnderlineColors = colors;
            this.UnderlineStyle = style;
            this.HighlightBackgroundColor = backColor;
        }

        /// <summary>
        /// Swaps the outer bytes of a 0xRRGGBB value because WdColor keeps red in the low byte,
        /// e.g. 0x123456 becomes 0x563412.
        /// </summary>
        private static WdColor WdColorFromRgb(int x)
        {
            return (WdColor)((x & 0xff0000) >> 16 | x & 0xff00 | (x & 0xff) << 16);
        }

        public static readonly AlertHighlightStyle Yellow = new AlertHighlightStyle(
            new[] { WdColorFromRgb(0x00fbc73c), WdColorFromRgb(0x00e9a505), WdColorFromRgb(0x00a26f04) },
            WdUnderline.wdUnderlineThick,
            WdColorFromRgb(0x00fdf2d9)
        );

        public static readonly AlertHighlightStyle Red = new AlertHighlightStyle(
            new[] { WdColorFromRgb(0x00f23452), WdColorFromRgb(0x00af1029), WdColorFromRgb(0x005a0815) },
            WdUnderline.wdUnderlineThick,
            WdColorFromRgb(0x00fde1e5)
        );

        public static AlertHighlightStyle GetStyleForXAlert(XAlert xAlert)
        {
            return xAlert.IsNonCritical ? Yellow : Red;
        }

        /// <summary>
        /// True only for the two preset background colors, compared by exact value.
        /// </summary>
        public static bool IsHighlighColor(WdColor color)
        {
            return color == Yellow.HighlightBackgroundColor ||
                color == Red.HighlightBackgroundColor;
        }
    }
}
