namespace Elvera.UI.Common.CustomControls
{
  /// <summary>
  /// How assistive technology announces a card's action button.
  /// </summary>
  public enum AccessibleButtonType
  {
    None,
    PrimaryButton
  }
}
