/*
 * Outcome of focusing an alert, returned by IDocumentSpecificTrackingClient.FocusAlert.
 */
namespace Elvera.AddIn.Interfaces
{
  public enum FocusAlertResult
  {
    Ok,
    AlertDeleted,
    Success,
    Fail,
  }
}
