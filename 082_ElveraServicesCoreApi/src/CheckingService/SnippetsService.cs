/*
 * Tracks a registered ICapiSession and exposes a feedback service only while that session is
 * Active or Resumed. RegisterCapiSession raises Registered, then replaces any earlier subscription
 * with one on the session's StateChanged event. Each change in connectedness reaches
 * ReactToSessionConnected. That method sets FeedbackService either to Some wrapping a new
 * SnippetsFeedbackService or to None. Consumers read FeedbackService through
 * ISnippetServiceProvider, and the feedback service passes accepted snippet ids to the session.
 */
using System;
using System.Reactive.Linq;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Services.CoreApi.Interfaces;
using Elvera.Services.CoreApi.Session;
using Elvera.Utils.Disposable;
using LanguageExt;

namespace Elvera.Services.CoreApi.CheckingService
{
    public class SnippetServiceProvider : ISnippetsServiceInitializer, ISnippetServiceProvider, IDisposable
    {
        public event Elvera.Common.Batteries.Events.Event<ICapiSession> Registered;
        public Option<ISnippetsFeedbackService> FeedbackService { get; private set; }

        public void RegisterCapiSession(ICapiSession capiSession)
        {
            // Handlers run before the old subscription is dropped, so during this event
            // FeedbackService still holds the previous session's value.
            Registered?.Invoke(capiSession);

            // Disposing the old bag detaches from any earlier session, so only the latest session
            // drives FeedbackService. FeedbackService is not cleared here, though, and changes
            // only when the new session raises StateChanged.
            _subs.Dispose();
            _subs = new DisposeBag();

            // Each state change is mapped to true for Active or Resumed and false otherwise.
            // DistinctUntilChanged then drops only repeats of the previous value, so a later
            // Active after a drop to false makes a new service.
            _subs.Add(
                Observable
                    .FromEvent<Elvera.Common.Batteries.Events.Event<SessionState>, bool>(
                        h => state => h(
                            state == SessionState.Active
                            || state == SessionState.Resumed
                        ),
                        h => capiSession.StateChanged += h,
                        h => capiSession.StateChanged -= h)
                    .DistinctUntilChanged()
                    .Subscribe(new ActionObserver<bool>(connected => ReactToSessionConnected(capiSession, connected)))
            );
        }

        private void ReactToSessionConnected(ICapiSession capiSession, bool connected)
        {
            if (connected)
            {
                // A fresh instance is built on every switch to connected: Active, then another
                // state, then Resumed gives true, false, true, and so two instances.
                FeedbackService = Option<ISnippetsFeedbackService>.Some(new SnippetsFeedbackService(capiSession));
                return;
            }

            FeedbackService = Option<ISnippetsFeedbackService>.None;
        }

        public void Dispose()
        {
            // Detaches from the current session's StateChanged, and FeedbackService keeps its last
            // value.
            _subs.Dispose();
        }

        private DisposeBag _subs = new DisposeBag();
    }

    public class SnippetsFeedbackService : ISnippetsFeedbackService
    {
        private readonly ICapiSession _capiSession;

        public SnippetsFeedbackService(ICapiSession capiSession)
        {
            _capiSession = capiSession;
        }

        public void SnippetAccepted(string snippetId)
        {
            _capiSession.SendSnippetAccepted(snippetId);
        }
    }

    public interface ISnippetServiceProvider
    {
        event Elvera.Common.Batteries.Events.Event<ICapiSession> Registered;

        /// <summary>
        /// Option is Some if snippets session is connected  
        /// </summary>
        Option<ISnippetsFeedbackService> FeedbackService { get; }
    }

    public interface ISnippetsFeedbackService
    {
        void SnippetAccepted(string snippetId);
    }

    public interface ISnippetsServiceInitializer
    {
        void RegisterCapiSession(ICapiSession capiSession);
    }
}
