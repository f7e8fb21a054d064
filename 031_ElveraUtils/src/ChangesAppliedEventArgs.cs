/*
 * Bundles an ApplyChangesResult with a free-form InterfaceType string, both fixed at construction.
 */
namespace Elvera.Utils
{
  public readonly struct ChangesAppliedEventArgs
  {
    public ChangesAppliedEventArgs(ApplyChangesResult result, string interfaceType)
    {
      Result = result;
      InterfaceType = interfaceType;
    }

    public ApplyChangesResult Result { get; }
    public string InterfaceType { get; }
  }
}
