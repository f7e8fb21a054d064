/*
 * Names colours by element (background, border, icon, text), by purpose, and by an emphasis of
 * Default, Subdued or Inverse. Every non-zero value equals a KnownCoreColors member, so casting
 * the numeric value gives the core swatch. For example, ColorTextBaseDefault, 222325255, becomes
 * BlueGray100. Many names deliberately share one value, so a value alone cannot identify the
 * semantic name it came from.
 */
namespace Elvera.DesignSystem.Core
{
    internal enum SemanticKnownColors : ulong
    {
        /// <summary>
        /// Add, Engagement and Success backgrounds all hold Green80's value, and Brand and Clarity
        /// both hold Blue60's. Comparing two of these by value cannot show which name was set.
        /// </summary>
        ColorBackgroundAddDefault = 511590255,
        ColorBackgroundAddSubdued = 224255248255,
        ColorBackgroundBaseDefault = 255255255255,
        ColorBackgroundBaseSubdued = 244244246255,
        ColorBackgroundBrandDefault = 3781218255,
        ColorBackgroundBrandSubdued = 229235255255,
        ColorBackgroundBusinessDefault = 100107129255,
        ColorBackgroundBusinessSubdued = 244244246255,
        ColorBackgroundClarityDefault = 3781218255,
        ColorBackgroundClaritySubdued = 229235255255,
        /// <summary>
        /// Correctness, Critical and Delete backgrounds all equal Red60, and their subdued forms
        /// all equal Red0.
        /// </summary>
        ColorBackgroundCorrectnessDefault = 2111950255,
        ColorBackgroundCorrectnessSubdued = 255235238255,
        ColorBackgroundCriticalDefault = 2111950255,
        ColorBackgroundCriticalSubdued = 255235238255,
        ColorBackgroundDeleteDefault = 2111950255,
        ColorBackgroundDeleteSubdued = 255235238255,
        ColorBackgroundDeliveryDefault = 13767188255,
        ColorBackgroundDeliverySubdued = 243224255255,
        ColorBackgroundEngagementDefault = 511590255,
        ColorBackgroundEngagementSubdued = 224255248255,
        ColorBackgroundNeutralDefault = 100107129255,
        ColorBackgroundPlagiarismDefault = 9100108255,
        ColorBackgroundPlagiarismSubdued = 224252255255,
        ColorBackgroundPremiumDefault = 25519668255,
        ColorBackgroundPremiumSubdued = 255244224255,
        ColorBackgroundSuccessDefault = 511590255,
        ColorBackgroundSuccessSubdued = 224255248255,
        ColorBackgroundWarningDefault = 147950255,
        ColorBackgroundWarningSubdued = 255244224255,
        ColorBorderAddDefault = 511590255,
        ColorBorderAddSubdued = 124244216255,
        ColorBorderBaseDefault = 100107129255,
        ColorBorderBaseSubdued = 205209220255,
        /// <summary>
        /// Inverse entries for borders, icons and text all hold White's value.
        /// </summary>
        ColorBorderBaseInverse = 255255255255,
        ColorBorderBrandDefault = 3781218255,
        ColorBorderBrandSubdued = 184200251255,
        ColorBorderBusinessDefault = 100107129255,
        ColorBorderBusinessSubdued = 194198212255,
        ColorBorderCriticalDefault = 2111950255,
        ColorBorderCriticalSubdued = 251171184255,
        ColorBorderDeleteDefault = 2111950255,
        ColorBorderDeleteSubdued = 251171184255,
        ColorBorderPremiumDefault = 25519668255,
        ColorBorderPremiumSubdued = 255221157255,
        ColorBorderSuccessDefault = 511590255,
        ColorBorderSuccessSubdued = 124244216255,
        ColorBorderWarningDefault = 147950255,
        ColorBorderWarningSubdued = 255221157255,
        ColorIconAddDefault = 511590255,
        ColorIconBaseDefault = 100107129255,
        ColorIconBaseInverse = 255255255255,
        ColorIconBrandDefault = 3781218255,
        ColorIconBusinessDefault = 100107129255,
        ColorIconCriticalDefault = 2111950255,
        ColorIconDeleteDefault = 2111950255,
        /// <summary>
        /// Premium and Warning icons and text hold Gold90's value. Their backgrounds and borders
        /// use Gold30 and Gold80, so icon and text keys differ from the fill keys of the same
        /// purpose.
        /// </summary>
        ColorIconPremiumDefault = 92600255,
        ColorIconSuccessDefault = 511590255,
        ColorIconWarningDefault = 92600255,
        ColorTextAddDefault = 511590255,
        ColorTextBaseDefault = 222325255,
        /// <summary>
        /// Subdued text holds BlueGray60's value, the same as the Business and Neutral entries and
        /// ColorBorderBaseDefault.
        /// </summary>
        ColorTextBaseSubdued = 100107129255,
        ColorTextBaseInverse = 255255255255,
        ColorTextBrandDefault = 3781218255,
        ColorTextBusinessDefault = 100107129255,
        ColorTextCriticalDefault = 2111950255,
        ColorTextDeleteDefault = 2111950255,
        ColorTextPremiumDefault = 92600255,
        ColorTextSuccessDefault = 511590255,
        ColorTextWarningDefault = 92600255,
        /// <summary>
        /// Zero matches UnknownColor in KnownCoreColors, so casting the default value keeps it
        /// UnknownColor.
        /// </summary>
        UnknownColor = 0
    }
}
