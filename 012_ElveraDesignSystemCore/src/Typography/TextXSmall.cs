/*
 * Text-x-small token: 12.04 size, weight 400, line height 20.5888, about 1.71 × size, the smallest
 * font size in the set.
 */
using System.Windows;

namespace Elvera.DesignSystem.Core.Typography
{
    public static class TextXSmall
    {
        public static string TokenName => "gds-token-typography-text-x-small";
        public static double FontSize => 12.04;
        public static FontWeight FontWeight => FontWeight.FromOpenTypeWeight(400);
        public static double LineHeight => 20.5888;
    }
}
