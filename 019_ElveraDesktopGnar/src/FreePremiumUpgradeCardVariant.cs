/*
 * Declares three card variants with implicit values 0, 1 and 2; reordering members renumbers them.
 */
namespace Elvera.Desktop.Gnar
{
  public enum FreePremiumUpgradeCardVariant
  {
    WithSuggestionsCount,
    NoSuggestionsCount,
    Unified
  }
}
