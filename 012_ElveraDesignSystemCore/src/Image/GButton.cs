/*
 * Holds icon names for three sizes of this button, each with a hover variant whose value appends
 * -hover to the base name.
 */
namespace Elvera.DesignSystem.Core.Image
{
    public static class GButton
    {
        public static string LargeHover = "gds-icon-g-button-large-hover";
        public static string Large = "gds-icon-g-button-large";
        public static string MediumHover = "gds-icon-g-button-medium-hover";
        public static string Medium = "gds-icon-g-button-medium";
        public static string SmallHover = "gds-icon-g-button-small-hover";
        public static string Small = "gds-icon-g-button-small";
    }
}
