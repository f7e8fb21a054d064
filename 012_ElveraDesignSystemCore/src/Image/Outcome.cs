/*
 * Holds outcome icon names, each gds-icon-outcome- plus the field name in lowercase with hyphens.
 */
namespace Elvera.DesignSystem.Core.Image
{
    public static class Outcome
    {
        public static string Clarity = "gds-icon-outcome-clarity";
        public static string Correctness = "gds-icon-outcome-correctness";
        public static string Delivery = "gds-icon-outcome-delivery";
        public static string Engagement = "gds-icon-outcome-engagement";
        public static string Plagiarism = "gds-icon-outcome-plagiarism";
        /// <summary>
        /// StyleGuidePlaceholder extends style-guide with -placeholder, so its value is
        /// style-guide-placeholder.
        /// </summary>
        public static string StyleGuidePlaceholder = "gds-icon-outcome-style-guide-placeholder";
        public static string StyleGuide = "gds-icon-outcome-style-guide";
    }
}
