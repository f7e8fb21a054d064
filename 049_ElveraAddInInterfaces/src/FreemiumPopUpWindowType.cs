/*
 * Identifies which upgrade pop-up or banner to show; Plagiarism is value zero and thus the
 * default, while None and Unset are explicit non-zero members.
 */
namespace Elvera.AddIn.Interfaces
{
  public enum FreemiumPopUpWindowType
  {
    Plagiarism,
    VocabularyEnhancement,
    Genre,
    AdvancedIssues,
    ZeroAdvancedIssues,
    ProfessionalProofreading,
    Engagement,
    Delivery,
    StyleGuide,
    DisabledSuggestions,
    None,
    Advanced,
    NoAdvanced,
    BannerPremiumIssues,
    BannerEngagement,
    BannerDelivery,
    BannerPlagiarism,
    MutedAlerts,
    ProofitGoToCheckout,
    StyleGuideUpgradeHookWindow,
    Unset,
  }
}
