/*
 * Title and tooltip text for a genre, as public mutable fields.
 */
namespace Elvera.AddIn.Interfaces
{
  public class GenreLabel
  {
    public string Title;
    public string Tooltip;
  }
}
