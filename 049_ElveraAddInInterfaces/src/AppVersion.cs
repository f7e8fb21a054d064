/*
 * Three-part version number held as plain mutable integer fields.
 */
namespace Elvera.AddIn.Interfaces
{
  public struct AppVersion
  {
    public int Major;
    public int Maintenance;
    public int Bugfix;
  }
}
