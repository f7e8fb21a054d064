/*
 * Start begins one measurement and returns the IMeasurable that tracks it.
 */
namespace Elvera.AddIn.Interfaces
{
  public interface ISingleMetric
  {
    IMeasurable Start();
  }
}
