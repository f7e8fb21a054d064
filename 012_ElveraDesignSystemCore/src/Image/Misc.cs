/*
 * Holds status icon names, each gds-icon-misc- plus the field name in lowercase with hyphens;
 * Small fields append -small.
 */
namespace Elvera.DesignSystem.Core.Image
{
    public static class Misc
    {
        public static string Critical = "gds-icon-misc-critical";
        public static string ErrorSmall = "gds-icon-misc-error-small";
        public static string Error = "gds-icon-misc-error";
        /// <summary>
        /// MinusSmall and WarningCircleSmall exist only in small form, with no base-size field.
        /// </summary>
        public static string MinusSmall = "gds-icon-misc-minus-small";
        public static string OkSmall = "gds-icon-misc-ok-small";
        public static string Ok = "gds-icon-misc-ok";
        public static string Spinner = "gds-icon-misc-spinner";
        public static string SuicidePrevention = "gds-icon-misc-suicide-prevention";
        public static string WarningCircleSmall = "gds-icon-misc-warning-circle-small";
        public static string WarningTriangleSmall = "gds-icon-misc-warning-triangle-small";
        public static string WarningTriangle = "gds-icon-misc-warning-triangle";
    }
}
