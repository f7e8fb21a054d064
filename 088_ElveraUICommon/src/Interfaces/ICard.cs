namespace Elvera.UI.Common.Interfaces
{
  /// <summary>
  /// A card as the assistant shows it: header, content and footer.
  /// </summary>
  public interface ICard
  {
    IHeaderContent Header { get; }
    IContent Content { get; }
    IFooterContent Footer { get; }
  }
}
