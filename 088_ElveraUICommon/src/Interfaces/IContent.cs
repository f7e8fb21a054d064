namespace Elvera.UI.Common.Interfaces
{
  /// <summary>
  /// Marks the view model shown in a card's body.
  /// </summary>
  public interface IContent
  {
  }
}
