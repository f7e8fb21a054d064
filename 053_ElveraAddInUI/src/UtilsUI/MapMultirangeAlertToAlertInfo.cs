/*
 * Pairs an alert with the multirange alert it came from, plus a settable focus flag. Equality and
 * the hash use only the two references, so toggling IsLastFocused does not change a stored
 * instance's identity in a set or dictionary. A null member hashes as 0, and the first hash is
 * multiplied by 397 before the XOR.
 */
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;

namespace Elvera.AddIn.UI.UtilsUI
{
  public class MapMultirangeAlertToAlertInfo
  {
    public MapMultirangeAlertToAlertInfo(IAlert mappedAlert, IMultirangeAlert seedingMultirangeAlert, bool isLastFocused)
    {
      MappedAlert = mappedAlert;
      SeedingMultirangeAlert = seedingMultirangeAlert;
      IsLastFocused = isLastFocused;
    }

    public IAlert MappedAlert { get; }

    public IMultirangeAlert SeedingMultirangeAlert { get; }

    public bool IsLastFocused { get; set; }

    public override bool Equals(object obj)
    {
      if (!(obj is MapMultirangeAlertToAlertInfo other))
      {
        return false;
      }

      return ReferenceEquals(MappedAlert, other.MappedAlert) && ReferenceEquals(SeedingMultirangeAlert, other.SeedingMultirangeAlert);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        return ((MappedAlert != null ? MappedAlert.GetHashCode() : 0) * 397) ^ (SeedingMultirangeAlert != null ? SeedingMultirangeAlert.GetHashCode() : 0);
      }
    }
  }
}
