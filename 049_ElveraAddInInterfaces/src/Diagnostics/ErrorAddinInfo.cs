/*
 * Diagnostics entry holding an error message, which also serves as its Name.
 */
namespace Elvera.AddIn.Interfaces.Diagnostics
{
  public class ErrorAddinInfo : IAddinInfo
  {
    public ErrorAddinInfo(string error) => this.Error = error;

    public string Error { get; }

    public string Name => this.Error;
  }
}
