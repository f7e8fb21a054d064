/*
 * Heading-small token: 20.006 size, weight 700, line height 27.4304 (about 1.37 × size), shared
 * with heading-x-small.
 */
using System.Windows;

namespace Elvera.DesignSystem.Core.Typography
{
    public static class HeadingSmall
    {
        public static string TokenName => "gds-token-typography-heading-small";
        public static double FontSize => 20.006;
        public static FontWeight FontWeight => FontWeight.FromOpenTypeWeight(700);
        public static double LineHeight => 27.4304;
    }
}
