/*
 * Username, password and domain for authenticating through a proxy.
 */
namespace Elvera.AddIn.Interfaces
{
  public class UserProxySettingsCredentials
  {
    public string Username { get; set; }

    public string Password { get; set; }

    public string Domain { get; set; }
  }
}
