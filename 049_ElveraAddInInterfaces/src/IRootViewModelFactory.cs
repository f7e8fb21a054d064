/*
 * Builds a child instance's root view model from the application, alerts, document processor,
 * checking settings, window and events.
 */
using Elvera.Api.Data;
using Elvera.Batteries;

namespace Elvera.AddIn.Interfaces
{
    public interface IRootViewModelFactory
    {
        IRootViewModel Create(IAddInApplication addInApp, IAlerts alerts, IObservableProperty<IDocumentProcessor> documentProcessor, IObservableProperty<ICheckingSettings> interactiveCheckingSettings, IOfficeWindow officeWindow, IChildInstanceEvents events);
    }
}
