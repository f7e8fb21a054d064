/*
 * Text-small token: 14 size, weight 400, line height 24.16, about 1.73 × size; each property
 * rebuilds its value on every read.
 */
using System.Windows;

namespace Elvera.DesignSystem.Core.Typography
{
    public static class TextSmall
    {
        public static string TokenName => "gds-token-typography-text-small";
        public static double FontSize => 14;
        public static FontWeight FontWeight => FontWeight.FromOpenTypeWeight(400);
        public static double LineHeight => 24.16;
    }
}
