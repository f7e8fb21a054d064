/*
 * Kinds of operation on alert category muting: adding, removing, muting, unmuting.
 */
namespace Elvera.AddIn.Interfaces
{
  public enum CategoryMutingOperation
  {
    Added,
    Removed,
    Mute,
    Unmute,
  }
}
