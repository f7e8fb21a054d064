/*
 * Creates a child instance for a document and window with its own tracking client, and destroys a
 * given instance.
 */
using NetOffice.WordApi;

namespace Elvera.AddIn.Interfaces
{
  public interface IAddInChildInstanceFactory
  {
    IAddInChildInstance CreateAddInChildInstance(
      IChildInstanceEvents childInstanceEvents,
      Document doc,
      IOfficeWindow officeWindow,
      IDocumentSpecificTrackingClient childTracking);

    void DestroyInstance(IAddInChildInstance instance);
  }
}
