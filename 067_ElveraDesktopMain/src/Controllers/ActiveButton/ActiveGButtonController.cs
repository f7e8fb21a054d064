using System;
using Elvera.Desktop.Main.UserInterface.FloatingButton;
using Elvera.Desktop.Main.Utils;
using Elvera.UI.Classic.ToneDetector.Models;
using Elvera.Utils.Dispatching;
using AlertStore = Elvera.Desktop.Main.Alerts.Alerts;

namespace Elvera.Desktop.Main.Controllers.ActiveButton
{
    /// <summary>
    /// Keeps the G button's count with the field's alerts, and its tone look with the tones found;
    /// its clicks go to the overlay.
    /// </summary>
    public sealed class ActiveGButtonController : IActiveGButtonController, IEmotionControllerListener, IDisposable
    {
        private readonly AlertStore _alerts;
        private readonly IEmotionController _emotionController;
        private readonly IDispatcher _dispatcher;
        private readonly IDisposable _emotionSubscription;

        public ActiveGButtonController(AlertStore alerts, IEmotionController emotionController, IDispatcher dispatcher)
        {
            _alerts = alerts;
            _emotionController = emotionController;
            _dispatcher = dispatcher;
            Context = new ActiveGButtonContext(new ActiveGButtonViewModel());
            _alerts.RenderableAlertsChanged += OnAlertsChanged;
            _emotionSubscription = emotionController.SubscribeListener(this);
        }

        public ActiveGButtonContext Context { get; }

        public void Dispose()
        {
            _alerts.RenderableAlertsChanged -= OnAlertsChanged;
            _emotionSubscription.Dispose();
        }

        /// <summary>
        /// The button shows the tone while a tone card can show.
        /// </summary>
        public void OnEmotionDetected(EmotionList emotionList) =>
            Context.ActiveGButtonViewModel.IsEmotionDetectedState = _emotionController.CanShowEmotionCard();

        public void OnEmotionLost() => Context.ActiveGButtonViewModel.IsEmotionDetectedState = false;

        private void OnAlertsChanged()
        {
            var counts = _alerts.GetAlertCounts().Visible;
            _dispatcher.InvokeAsync(() => Context.ActiveGButtonViewModel.AlertCounts = counts);
        }
    }
}
