/*
 * Empty class with only a parameterless constructor; it carries no data.
 */
namespace Elvera.AddIn.Interfaces
{
  public class ContextMenuItem
  {
    public ContextMenuItem()
    {
    }
  }
}
