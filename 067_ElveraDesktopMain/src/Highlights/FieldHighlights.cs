using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.Attachment.EditField;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Domain.TextChecking.Suggestions;
using Elvera.Utils.Dispatching;
using Range = Elvera.Common.Data.Range;
using AlertStore = Elvera.Desktop.Main.Alerts.Alerts;

namespace Elvera.Desktop.Main.Highlights
{
    /// <summary>
    /// The attached field's underlines: each shown alert's range, measured on the screen through
    /// the field, drawn by the overlay window as a highlight group, and found again by its id.
    /// </summary>
    public sealed class FieldHighlights : IHighlights, IHighlightsProvider, System.IDisposable
    {
        private readonly IEditFieldController _editField;
        private readonly AlertStore _alerts;
        private readonly IFluidWindowViewModel _fluidWindowViewModel;
        private readonly IDispatcher _dispatcher;
        private IReadOnlyDictionary<string, IEnumerable<HighlightDetails>> _highlights =
            new Dictionary<string, IEnumerable<HighlightDetails>>();

        public FieldHighlights(IEditFieldController editField, AlertStore alerts, IFluidWindowViewModel fluidWindowViewModel,
            IDispatcher dispatcher)
        {
            _editField = editField;
            _alerts = alerts;
            _fluidWindowViewModel = fluidWindowViewModel;
            _dispatcher = dispatcher;
            _alerts.RenderableAlertsChanged += Refresh;
            _alerts.CurrentAlertChanged += OnCurrentAlertChanged;
        }

        public event Event HighlightsChanged;

        public IReadOnlyDictionary<string, IEnumerable<HighlightDetails>> Highlights => _highlights;

        public Rect VisibleBounds => _editField.Bounds;

        public Range VisibleRange => new Range(0, _editField.Text.CurrentText.Value?.Length ?? 0);

        public bool AreEmpty => _highlights.Count == 0;

        public void ShowMutedSuggestionUnderlines() => _alerts.ShowMutedAlerts();

        public void HideMutedSuggestionUnderlines() => _alerts.HideMutedAlerts();

        public void HideOnlyHiddenSuggestionUnderlines() => _alerts.HideOnlyHiddenAlerts();

        public void Dispose()
        {
            _alerts.RenderableAlertsChanged -= Refresh;
            _alerts.CurrentAlertChanged -= OnCurrentAlertChanged;
        }

        /// <summary>
        /// Measures the shown alerts' ranges and puts their groups in the overlay, in the overlay
        /// window's coordinates (those of the field).
        /// </summary>
        public void Refresh()
        {
            var bounds = _editField.Bounds;
            var highlights = new Dictionary<string, IEnumerable<HighlightDetails>>();
            var groups = new List<HighlightGroupAlertViewModel>();
            foreach (var alert in _alerts.RegularAlerts)
            {
                var range = alert.FirstHighlightRange.IfNone(new Range(alert.Location, alert.Location + alert.Length));
                var rects = _editField.GetTextBounds(range);
                highlights[alert.Id.Value] = new[] { new HighlightDetails(new AlertHighlightSource(alert.Id.Value, range), rects) };
                var group = new HighlightGroupAlertViewModel(alert, _alerts.SelectedAlertId.Exists(id => id == alert.Id), false, false, false, false);
                group.SetRectangles(rects.Select(rect => new Rect(rect.X - bounds.X, rect.Y - bounds.Y, rect.Width, rect.Height)));
                groups.Add(group);
            }

            _highlights = highlights;
            _dispatcher.InvokeAsync(() =>
            {
                _fluidWindowViewModel.Bounds = bounds;
                var overlay = _fluidWindowViewModel.HighlightOverlayViewModel;
                foreach (var old in overlay.Groups.OfType<HighlightGroupAlertViewModel>().ToList())
                {
                    overlay.Groups.Remove(old);
                }

                foreach (var group in groups)
                {
                    overlay.Groups.Add(group);
                }
            });
            HighlightsChanged?.Invoke();
        }

        private void OnCurrentAlertChanged(RenderableAlert alert, AlertRelativePosition position) =>
            _dispatcher.InvokeAsync(() =>
            {
                foreach (var group in _fluidWindowViewModel.HighlightOverlayViewModel.Groups.OfType<HighlightGroupAlertViewModel>())
                {
                    group.IsSelected = group.Alert.Id == alert.Id;
                }
            });
    }
}
