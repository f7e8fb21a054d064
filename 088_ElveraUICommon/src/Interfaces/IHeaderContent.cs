namespace Elvera.UI.Common.Interfaces
{
  /// <summary>
  /// Marks the view model shown in a card's header.
  /// </summary>
  public interface IHeaderContent
  {
  }
}
