/*
 * Name, description and alert count of one muted category.
 */
namespace Elvera.AddIn.Interfaces
{
  public class MutedCategoryInfo
  {
    public string Name { get; set; }

    public string Description { get; set; }

    public int AlertsCount { get; set; }
  }
}
