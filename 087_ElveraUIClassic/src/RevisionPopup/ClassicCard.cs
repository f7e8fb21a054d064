/*
 * Bundles a header, a content and a footer into one card; all three are set in the constructor and
 * are read-only afterward.
 */
using Elvera.UI.Common.Interfaces;

namespace Elvera.UI.Classic.RevisionPopup
{
  public class ClassicCard : ICard
  {
    public ClassicCard(IHeaderContent header, IFooterContent footer, IContent content)
    {
      Header = header;
      Footer = footer;
      Content = content;
    }
    public IHeaderContent Header { get; }
    public IContent Content { get; }
    public IFooterContent Footer { get; }
  }
}
