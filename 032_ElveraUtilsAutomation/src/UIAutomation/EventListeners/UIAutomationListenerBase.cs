/*
 * Provides the shared lifecycle for UI Automation listeners. StartListening queues Subscribe on a
 * worker thread at critical priority and hands back a disposable token; disposing or finalizing
 * that token queues Unsubscribe. Derived classes route every event callback through InvokeHandler,
 * so delegates run on that same worker thread. Failures in TrySubscribe or TryUnsubscribe are
 * logged and swallowed, so the caller still gets a token when registration failed.
 */
using System;
using Elvera.Common.Parallel.Tasks;
using Elvera.Utils.NativeWorkerThread;
using JetBrains.Annotations;
using NLog;
using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation.EventListeners
{
    internal abstract class UIAutomationListenerBase
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly IWorkerThread _workerThread;

        protected UIAutomationListenerBase(IWorkerThread workerThread)
        {
            _workerThread = workerThread;
        }

        [NotNull]
        public IDisposable StartListening()
        {
            _workerThread.Post(Subscribe, Priority.Critical);
            // The token references this listener, which keeps it and everything it captured alive
            // until the token is disposed or collected.
            return new SubscriptionToken(this);
        }

        protected void InvokeHandler([NotNull] Action handler)
        {
            _workerThread.Post(handler, Priority.Critical);
        }

        private void StopListening()
        {
            _workerThread.Post(Unsubscribe, Priority.Critical);
        }

        private void Subscribe()
        {
            try
            {
                TrySubscribe();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Failed to subscribe to an automation event");
            }
        }

        protected abstract void TrySubscribe();

        private void Unsubscribe()
        {
            try
            {
                TryUnsubscribe();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Failed to unsubscribe from an automation event");
            }
        }

        protected abstract void TryUnsubscribe();

        private sealed class SubscriptionToken : IDisposable
        {
            private UIAutomationListenerBase _listener;

            internal SubscriptionToken(UIAutomationListenerBase listener)
            {
                _listener = listener;
            }

            public void Dispose()
            {
                Unsubscribe();
                // Unsubscribe is already queued at this point, so the finalizer does not need to
                // run.
                GC.SuppressFinalize(this);
            }

            ~SubscriptionToken()
            {
                Unsubscribe();
            }

            private void Unsubscribe()
            {
                // The listener is cleared after the first call, so a repeated Dispose or a later
                // finalizer run posts no second Unsubscribe.
                if (_listener == null)
                {
                    return;
                }

                _listener.StopListening();
                _listener = null;
            }
        }
    }
}
