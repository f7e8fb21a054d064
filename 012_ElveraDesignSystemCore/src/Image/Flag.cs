/*
 * Maps five country codes to flag icon names, each built as gds-icon-flag- plus the lowercase
 * two-letter code.
 */
namespace Elvera.DesignSystem.Core.Image
{
    public static class Flag
    {
        public static string Au = "gds-icon-flag-au";
        public static string Ca = "gds-icon-flag-ca";
        public static string Gb = "gds-icon-flag-gb";
        public static string In = "gds-icon-flag-in";
        public static string Us = "gds-icon-flag-us";
    }
}
