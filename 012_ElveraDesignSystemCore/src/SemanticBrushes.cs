/*
 * Builds WPF brushes for the design system's semantic color tokens and exposes them as static
 * read-only properties grouped into background, border, icon and text families. Each property
 * calls ColorUtils.SolidColorBrushFromArgb with one member of SemanticKnownColors and one member
 * of SemanticColors, and returns the SolidColorBrush it gets back. The properties are
 * expression-bodied, so the call runs again on every read rather than once at type load, and the
 * class keeps no state of its own between reads. The first argument does not always match the
 * property's own name: ColorBackgroundAddDefault, for example, is passed by the Add, Engagement
 * and Success background properties and by several Add and Success border, icon and text
 * properties. Editing one SemanticKnownColors member therefore changes every brush that passes it.
 * Check all such uses before changing that member.
 */
using System.Windows.Media;

namespace Elvera.DesignSystem.Core
{
    /// <summary>
    /// Serves as a holder of static members only. Every brush is reached as SemanticBrushes.Name,
    /// and no instance member is declared. Property names combine a family, a meaning and a variant
    /// such as Default, Subdued or Inverse. Not every family carries every variant: the icon family
    /// has no Subdued entries, and the background Neutral token has only a Default. A consumer
    /// binding to a missing combination gets a compile error in C# rather than a fallback brush.
    /// When adding a token, follow the existing pattern of passing one SemanticKnownColors member
    /// and the matching SemanticColors member, and pick the first argument on purpose, since it may
    /// be shared with other tokens.
    /// </summary>
    public sealed class SemanticBrushes
    {
        /// <summary>
        /// The constructor is private and empty, so code outside the class cannot create an
        /// instance. Together with the sealed modifier, this keeps the type as a holder of static
        /// properties only.
        /// </summary>
        private SemanticBrushes()
        {
        }

        // ColorBackgroundAddDefault
        public static SolidColorBrush ColorBackgroundAddDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundAddDefault, SemanticColors.ColorBackgroundAddDefault);

        // ColorBackgroundAddSubdued
        public static SolidColorBrush ColorBackgroundAddSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundAddSubdued, SemanticColors.ColorBackgroundAddSubdued);

        // ColorBackgroundBaseDefault
        public static SolidColorBrush ColorBackgroundBaseDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBaseDefault, SemanticColors.ColorBackgroundBaseDefault);

        // ColorBackgroundBaseSubdued
        public static SolidColorBrush ColorBackgroundBaseSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBaseSubdued, SemanticColors.ColorBackgroundBaseSubdued);

        // ColorBackgroundBrandDefault
        public static SolidColorBrush ColorBackgroundBrandDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBrandDefault, SemanticColors.ColorBackgroundBrandDefault);

        // ColorBackgroundBrandSubdued
        public static SolidColorBrush ColorBackgroundBrandSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBrandSubdued, SemanticColors.ColorBackgroundBrandSubdued);

        // ColorBackgroundBusinessDefault
        public static SolidColorBrush ColorBackgroundBusinessDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBusinessDefault, SemanticColors.ColorBackgroundBusinessDefault);

        // ColorBackgroundBusinessSubdued
        public static SolidColorBrush ColorBackgroundBusinessSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBaseSubdued, SemanticColors.ColorBackgroundBusinessSubdued);

        // ColorBackgroundClarityDefault
        public static SolidColorBrush ColorBackgroundClarityDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBrandDefault, SemanticColors.ColorBackgroundClarityDefault);

        // ColorBackgroundClaritySubdued
        public static SolidColorBrush ColorBackgroundClaritySubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBrandSubdued, SemanticColors.ColorBackgroundClaritySubdued);

        // ColorBackgroundCorrectnessDefault
        public static SolidColorBrush ColorBackgroundCorrectnessDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundCorrectnessDefault, SemanticColors.ColorBackgroundCorrectnessDefault);

        // ColorBackgroundCorrectnessSubdued
        public static SolidColorBrush ColorBackgroundCorrectnessSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundCorrectnessSubdued, SemanticColors.ColorBackgroundCorrectnessSubdued);

        // ColorBackgroundCriticalDefault
        public static SolidColorBrush ColorBackgroundCriticalDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundCorrectnessDefault, SemanticColors.ColorBackgroundCriticalDefault);

        // ColorBackgroundCriticalSubdued
        public static SolidColorBrush ColorBackgroundCriticalSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundCorrectnessSubdued, SemanticColors.ColorBackgroundCriticalSubdued);

        // ColorBackgroundDeleteDefault
        public static SolidColorBrush ColorBackgroundDeleteDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundCorrectnessDefault, SemanticColors.ColorBackgroundDeleteDefault);

        // ColorBackgroundDeleteSubdued
        public static SolidColorBrush ColorBackgroundDeleteSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundCorrectnessSubdued, SemanticColors.ColorBackgroundDeleteSubdued);

        // ColorBackgroundDeliveryDefault
        public static SolidColorBrush ColorBackgroundDeliveryDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundDeliveryDefault, SemanticColors.ColorBackgroundDeliveryDefault);

        // ColorBackgroundDeliverySubdued
        public static SolidColorBrush ColorBackgroundDeliverySubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundDeliverySubdued, SemanticColors.ColorBackgroundDeliverySubdued);

        // ColorBackgroundEngagementDefault
        public static SolidColorBrush ColorBackgroundEngagementDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundAddDefault, SemanticColors.ColorBackgroundEngagementDefault);

        // ColorBackgroundEngagementSubdued
        public static SolidColorBrush ColorBackgroundEngagementSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundAddSubdued, SemanticColors.ColorBackgroundEngagementSubdued);

        // ColorBackgroundNeutralDefault
        public static SolidColorBrush ColorBackgroundNeutralDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBusinessDefault, SemanticColors.ColorBackgroundNeutralDefault);

        // ColorBackgroundPlagiarismDefault
        public static SolidColorBrush ColorBackgroundPlagiarismDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundPlagiarismDefault, SemanticColors.ColorBackgroundPlagiarismDefault);

        // ColorBackgroundPlagiarismSubdued
        public static SolidColorBrush ColorBackgroundPlagiarismSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundPlagiarismSubdued, SemanticColors.ColorBackgroundPlagiarismSubdued);

        // ColorBackgroundPremiumDefault
        public static SolidColorBrush ColorBackgroundPremiumDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundPremiumDefault, SemanticColors.ColorBackgroundPremiumDefault);

        // ColorBackgroundPremiumSubdued
        public static SolidColorBrush ColorBackgroundPremiumSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundPremiumSubdued, SemanticColors.ColorBackgroundPremiumSubdued);

        // ColorBackgroundSuccessDefault
        public static SolidColorBrush ColorBackgroundSuccessDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundAddDefault, SemanticColors.ColorBackgroundSuccessDefault);

        // ColorBackgroundSuccessSubdued
        public static SolidColorBrush ColorBackgroundSuccessSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundAddSubdued, SemanticColors.ColorBackgroundSuccessSubdued);

        // ColorBackgroundWarningDefault
        public static SolidColorBrush ColorBackgroundWarningDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundWarningDefault, SemanticColors.ColorBackgroundWarningDefault);

        // ColorBackgroundWarningSubdued
        public static SolidColorBrush ColorBackgroundWarningSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundPremiumSubdued, SemanticColors.ColorBackgroundWarningSubdued);

        // ColorBorderAddDefault
        public static SolidColorBrush ColorBorderAddDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundAddDefault, SemanticColors.ColorBorderAddDefault);

        // ColorBorderAddSubdued
        public static SolidColorBrush ColorBorderAddSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBorderAddSubdued, SemanticColors.ColorBorderAddSubdued);

        // ColorBorderBaseDefault
        public static SolidColorBrush ColorBorderBaseDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBusinessDefault, SemanticColors.ColorBorderBaseDefault);

        // ColorBorderBaseSubdued
        public static SolidColorBrush ColorBorderBaseSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBorderBaseSubdued, SemanticColors.ColorBorderBaseSubdued);

        // ColorBorderBaseInverse
        public static SolidColorBrush ColorBorderBaseInverse =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBaseDefault, SemanticColors.ColorBorderBaseInverse);

        // ColorBorderBrandDefault
        public static SolidColorBrush ColorBorderBrandDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBrandDefault, SemanticColors.ColorBorderBrandDefault);

        // ColorBorderBrandSubdued
        public static SolidColorBrush ColorBorderBrandSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBorderBrandSubdued, SemanticColors.ColorBorderBrandSubdued);

        // ColorBorderBusinessDefault
        public static SolidColorBrush ColorBorderBusinessDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBusinessDefault, SemanticColors.ColorBorderBusinessDefault);

        // ColorBorderBusinessSubdued
        public static SolidColorBrush ColorBorderBusinessSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBorderBusinessSubdued, SemanticColors.ColorBorderBusinessSubdued);

        // ColorBorderCriticalDefault
        public static SolidColorBrush ColorBorderCriticalDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundCorrectnessDefault, SemanticColors.ColorBorderCriticalDefault);

        // ColorBorderCriticalSubdued
        public static SolidColorBrush ColorBorderCriticalSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBorderCriticalSubdued, SemanticColors.ColorBorderCriticalSubdued);

        // ColorBorderDeleteDefault
        public static SolidColorBrush ColorBorderDeleteDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundCorrectnessDefault, SemanticColors.ColorBorderDeleteDefault);

        // ColorBorderDeleteSubdued
        public static SolidColorBrush ColorBorderDeleteSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBorderCriticalSubdued, SemanticColors.ColorBorderDeleteSubdued);

        // ColorBorderPremiumDefault
        public static SolidColorBrush ColorBorderPremiumDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundPremiumDefault, SemanticColors.ColorBorderPremiumDefault);

        // ColorBorderPremiumSubdued
        public static SolidColorBrush ColorBorderPremiumSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBorderPremiumSubdued, SemanticColors.ColorBorderPremiumSubdued);

        // ColorBorderSuccessDefault
        public static SolidColorBrush ColorBorderSuccessDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundAddDefault, SemanticColors.ColorBorderSuccessDefault);

        // ColorBorderSuccessSubdued
        public static SolidColorBrush ColorBorderSuccessSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBorderAddSubdued, SemanticColors.ColorBorderSuccessSubdued);

        // ColorBorderWarningDefault
        public static SolidColorBrush ColorBorderWarningDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundWarningDefault, SemanticColors.ColorBorderWarningDefault);

        // ColorBorderWarningSubdued
        public static SolidColorBrush ColorBorderWarningSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBorderPremiumSubdued, SemanticColors.ColorBorderWarningSubdued);

        // ColorIconAddDefault
        public static SolidColorBrush ColorIconAddDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundAddDefault, SemanticColors.ColorIconAddDefault);

        // ColorIconBaseDefault
        public static SolidColorBrush ColorIconBaseDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBusinessDefault, SemanticColors.ColorIconBaseDefault);

        // ColorIconBaseInverse
        public static SolidColorBrush ColorIconBaseInverse =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBaseDefault, SemanticColors.ColorIconBaseInverse);

        // ColorIconBrandDefault
        public static SolidColorBrush ColorIconBrandDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBrandDefault, SemanticColors.ColorIconBrandDefault);

        // ColorIconBusinessDefault
        public static SolidColorBrush ColorIconBusinessDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBusinessDefault, SemanticColors.ColorIconBusinessDefault);

        // ColorIconCriticalDefault
        public static SolidColorBrush ColorIconCriticalDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundCorrectnessDefault, SemanticColors.ColorIconCriticalDefault);

        // ColorIconDeleteDefault
        public static SolidColorBrush ColorIconDeleteDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundCorrectnessDefault, SemanticColors.ColorIconDeleteDefault);

        // ColorIconPremiumDefault
        public static SolidColorBrush ColorIconPremiumDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorIconPremiumDefault, SemanticColors.ColorIconPremiumDefault);

        // ColorIconSuccessDefault
        public static SolidColorBrush ColorIconSuccessDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundAddDefault, SemanticColors.ColorIconSuccessDefault);

        // ColorIconWarningDefault
        public static SolidColorBrush ColorIconWarningDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorIconPremiumDefault, SemanticColors.ColorIconWarningDefault);

        // ColorTextAddDefault
        public static SolidColorBrush ColorTextAddDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundAddDefault, SemanticColors.ColorTextAddDefault);

        // ColorTextBaseDefault
        public static SolidColorBrush ColorTextBaseDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorTextBaseDefault, SemanticColors.ColorTextBaseDefault);

        // ColorTextBaseSubdued
        public static SolidColorBrush ColorTextBaseSubdued =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBusinessDefault, SemanticColors.ColorTextBaseSubdued);

        // ColorTextBaseInverse
        public static SolidColorBrush ColorTextBaseInverse =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBaseDefault, SemanticColors.ColorTextBaseInverse);

        // ColorTextBrandDefault
        public static SolidColorBrush ColorTextBrandDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBrandDefault, SemanticColors.ColorTextBrandDefault);

        // ColorTextBusinessDefault
        public static SolidColorBrush ColorTextBusinessDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundBusinessDefault, SemanticColors.ColorTextBusinessDefault);

        // ColorTextCriticalDefault
        public static SolidColorBrush ColorTextCriticalDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundCorrectnessDefault, SemanticColors.ColorTextCriticalDefault);

        // ColorTextDeleteDefault
        public static SolidColorBrush ColorTextDeleteDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundCorrectnessDefault, SemanticColors.ColorTextDeleteDefault);

        // ColorTextPremiumDefault
        public static SolidColorBrush ColorTextPremiumDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorIconPremiumDefault, SemanticColors.ColorTextPremiumDefault);

        // ColorTextSuccessDefault
        public static SolidColorBrush ColorTextSuccessDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorBackgroundAddDefault, SemanticColors.ColorTextSuccessDefault);

        // ColorTextWarningDefault
        public static SolidColorBrush ColorTextWarningDefault =>
            ColorUtils.SolidColorBrushFromArgb(SemanticKnownColors.ColorIconPremiumDefault, SemanticColors.ColorTextWarningDefault);
    }
}
