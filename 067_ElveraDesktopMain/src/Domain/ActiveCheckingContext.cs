using System;
using System.Reactive.Subjects;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Data;
using Elvera.Common.Logging;
using Elvera.Desktop.Attachment.EditField;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Services.CoreApi.CheckingService.Models;
using Elvera.Services.CoreApi.Interfaces;
using Elvera.Services.CoreApi.Models;
using Elvera.Services.CoreApi.Session;
using Elvera.Utils.CollectionUpdateTracking;
using LanguageExt;
using AlertStore = Elvera.Desktop.Main.Alerts.Alerts;

namespace Elvera.Desktop.Main.Domain
{
    /// <summary>
    /// The checking of the attached field over its checking session: each change of the field's
    /// text goes to the session, and what the session finds goes to the field's alerts.
    /// </summary>
    public sealed class ActiveCheckingContext : IActiveCheckingContext, ICapiSessionListener, IDisposable
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<ActiveCheckingContext>();
        private readonly IEditFieldController _editField;
        private readonly ICapiSession _session;
        private readonly AlertStore _alerts;
        private readonly Subject<VersionableText> _textChanges = new Subject<VersionableText>();
        private Option<SessionContext> _sessionContext;

        public ActiveCheckingContext(IEditFieldController editField, ICapiSession session, AlertStore alerts)
        {
            _editField = editField;
            _session = session;
            _alerts = alerts;
        }

        public event Event<Range> CurrentSelectionChanged;

        public event Event<Option<SessionContext>> SessionContextChanged;

        public event Event<DocumentRangeMode> DocumentRangeModeChanged;

        /// <summary>
        /// The service found the text's tones.
        /// </summary>
        public event Event<RawEmotions> EmotionsDetected;

        /// <summary>
        /// The service sent the team's snippets.
        /// </summary>
        public event Event<RawSnippets> SnippetsReceived;

        /// <summary>
        /// The service finished checking the text as it was last sent.
        /// </summary>
        public event Event TextCheckFinished;

        public VersionableText CurrentText => _editField.Text.CurrentText;

        public IObservable<VersionableText> TextChanges => _textChanges;

        public Option<Range> CurrentSelection => _editField.Selection;

        public bool HaveAdditionalTextContext => false;

        public Option<SessionContext> SessionContext => _sessionContext;

        public DocumentRangeMode DocumentRangeMode => DocumentRangeMode.WholeDocument;

        public ICapiSession Session => _session;

        /// <summary>
        /// Opens the session, then sends the field's text and each change of it.
        /// </summary>
        public async System.Threading.Tasks.Task StartAsync()
        {
            _session.Listener = this;
            _editField.Text.TextChanged += OnTextChanged;
            _editField.SelectionChanged += OnSelectionChanged;
            await _session.Start();
            OnTextChanged(CurrentText);
        }

        public void Dispose()
        {
            _editField.Text.TextChanged -= OnTextChanged;
            _editField.SelectionChanged -= OnSelectionChanged;
            _session.Stop();
            _session.Dispose();
            _textChanges.OnCompleted();
        }

        public void OnAlertsReset() => _alerts.Reset();

        public void OnSnippetsReceived(RawSnippets rawSnippets) => SnippetsReceived?.Invoke(rawSnippets);

        public void OnTextCheckStarted()
        {
        }

        public void OnTextCheckFinished(bool foreign) => TextCheckFinished?.Invoke();

        public void OnAlertsUpdated(CollectionUpdates<Alert> updates) => _alerts.Update(updates);

        public void OnCapiStateChanged(SessionState sessionState)
        {
            if ((sessionState == SessionState.Active || sessionState == SessionState.Resumed) && _session.SessionUuid != null)
            {
                _sessionContext = new SessionContext(new CapiSessionUuid(_session.SessionUuid));
                SessionContextChanged?.Invoke(_sessionContext);
            }
        }

        public void OnEmotionDetected(RawEmotions rawEmotions) => EmotionsDetected?.Invoke(rawEmotions);

        private void OnTextChanged(VersionableText text)
        {
            try
            {
                var (updates, _) = _session.Update(text.Value);
                _alerts.Update(updates);
                _textChanges.OnNext(text);
            }
            catch (Exception e)
            {
                _logger.Warn(e, "Cannot send the text for checking");
            }
        }

        private void OnSelectionChanged() => _editField.Selection.Iter(selection => CurrentSelectionChanged?.Invoke(selection));
    }
}
