/*
 * Heading-large token: name, 28 font size, OpenType weight 700 (bold), line height 36.576, about
 * 1.31 × size.
 */
using System.Windows;

namespace Elvera.DesignSystem.Core.Typography
{
    public static class HeadingLarge
    {
        public static string TokenName => "gds-token-typography-heading-large";
        public static double FontSize => 28;
        public static FontWeight FontWeight => FontWeight.FromOpenTypeWeight(700);
        public static double LineHeight => 36.576;
    }
}
