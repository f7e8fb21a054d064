/*
 * Text-large token: 18.004 size, OpenType weight 400 (normal), line height 36.5792, about 2.03 ×
 * size, the loosest ratio among these tokens.
 */
using System.Windows;

namespace Elvera.DesignSystem.Core.Typography
{
    public static class TextLarge
    {
        public static string TokenName => "gds-token-typography-text-large";
        public static double FontSize => 18.004;
        public static FontWeight FontWeight => FontWeight.FromOpenTypeWeight(400);
        public static double LineHeight => 36.5792;
    }
}
