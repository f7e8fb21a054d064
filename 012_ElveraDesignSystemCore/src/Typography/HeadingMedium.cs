/*
 * Heading-medium token: 23.996 size, weight 700, and heading-large's 36.576 line height, about
 * 1.52 × size.
 */
using System.Windows;

namespace Elvera.DesignSystem.Core.Typography
{
    public static class HeadingMedium
    {
        public static string TokenName => "gds-token-typography-heading-medium";
        public static double FontSize => 23.996;
        public static FontWeight FontWeight => FontWeight.FromOpenTypeWeight(700);
        public static double LineHeight => 36.576;
    }
}
