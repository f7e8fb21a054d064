/*
 * Two card outcomes; GoPremium is 0, so a default-initialized value equals GoPremium.
 */
namespace Elvera.Desktop.Gnar
{
  public enum PremiumUpgradeCardChoice
  {
    GoPremium,

    Dismiss

  }
}
