/*
 * Text-medium token: 16.002 size, weight 400, line height 27.424, just below heading-x-small's
 * 27.4304, about 1.71 × size.
 */
using System.Windows;

namespace Elvera.DesignSystem.Core.Typography
{
    public static class TextMedium
    {
        public static string TokenName => "gds-token-typography-text-medium";
        public static double FontSize => 16.002;
        public static FontWeight FontWeight => FontWeight.FromOpenTypeWeight(400);
        public static double LineHeight => 27.424;
    }
}
