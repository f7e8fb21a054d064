/*
 * Five card variants numbered 0 to 4 in declaration order; the default value is Regular.
 */
namespace Elvera.Desktop.Gnar
{
  public enum PremiumUpgradeCardVariant
  {
    Regular,

    Confidence,
    StrongerWriter,
    SentenceRewrite,
    Unified
  }
}
