/*
 * Two popup outcomes; UpgradeToPremium is 0, so a default-initialized value equals
 * UpgradeToPremium.
 */
namespace Elvera.Desktop.Gnar
{
  public enum PremiumUpgradePopupChoice
  {
    UpgradeToPremium,
    Dismiss
  }
}
