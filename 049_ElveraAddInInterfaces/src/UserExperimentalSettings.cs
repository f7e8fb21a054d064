/*
 * A user's ID and the experiment groups they belong to.
 */
namespace Elvera.AddIn.Interfaces
{
  public class UserExperimentalSettings
  {
    public string UserId { get; set; }

    public string[] Groups { get; set; }
  }
}
