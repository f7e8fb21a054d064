using System;
using Elvera.Desktop.Main.UserInterface.FloatingButton;
using Elvera.Utils.Dispatching;
using AlertStore = Elvera.Desktop.Main.Alerts.Alerts;

namespace Elvera.Desktop.Main.Controllers.ActiveButton
{
    /// <summary>
    /// Keeps the G button's count with the field's alerts; its click goes to the overlay.
    /// </summary>
    public sealed class ActiveGButtonController : IActiveGButtonController, IDisposable
    {
        private readonly AlertStore _alerts;
        private readonly IDispatcher _dispatcher;

        public ActiveGButtonController(AlertStore alerts, IDispatcher dispatcher)
        {
            _alerts = alerts;
            _dispatcher = dispatcher;
            Context = new ActiveGButtonContext(new ActiveGButtonViewModel());
            _alerts.RenderableAlertsChanged += OnAlertsChanged;
        }

        public ActiveGButtonContext Context { get; }

        public void Dispose() => _alerts.RenderableAlertsChanged -= OnAlertsChanged;

        private void OnAlertsChanged()
        {
            var counts = _alerts.GetAlertCounts().Visible;
            _dispatcher.InvokeAsync(() => Context.ActiveGButtonViewModel.AlertCounts = counts);
        }
    }
}
