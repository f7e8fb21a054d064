/*
 * Heading-x-small token: 16.002 size, the same as text-medium, weight 700, and heading-small's
 * 27.4304 line height, about 1.71 × size.
 */
using System.Windows;

namespace Elvera.DesignSystem.Core.Typography
{
    public static class HeadingXSmall
    {
        public static string TokenName => "gds-token-typography-heading-x-small";
        public static double FontSize => 16.002;
        public static FontWeight FontWeight => FontWeight.FromOpenTypeWeight(700);
        public static double LineHeight => 27.4304;
    }
}
