/*
 * Connects the alert-processor interface to four delegates supplied at construction. Found alerts
 * are pushed into a Reactive subject and handed on in batches, while finish, plagiarism-finish and
 * removal messages are forwarded at once. Alert changes are dropped. Dispose ends only the
 * batching subscription.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Elvera.Api.Data;

namespace Elvera.AddIn.Model.Legacy
{
    public class LegacyDocCheckerAlertProcessor : IDocCheckerAlertProcessor
    {
        private readonly Subject<AlertFoundInfo> alertsFound = new Subject<AlertFoundInfo>();
        private readonly CompositeDisposable subscriptions;
        private readonly Action<FinishedInfo> finishAction;
        private readonly Action<PlagiarismFinishedInfo> plagiarismFinishedAction;
        private readonly Action<Removed> alertRemovedAction;
        
        public LegacyDocCheckerAlertProcessor(
            Action<IList<AlertFoundInfo>> processAlertsAction,
            Action<FinishedInfo> finishAction,
            Action<PlagiarismFinishedInfo> plagiarismFinishedAction,
            Action<Removed> alertRemovedAction)
        {
            this.finishAction = finishAction;
            this.plagiarismFinishedAction = plagiarismFinishedAction;
            this.alertRemovedAction = alertRemovedAction;

            // Buffer emits a list once 5 alerts arrive or 500 ms pass, whichever is first; 12
            // alerts arriving together give lists of 5, 5, then 2 when the timer fires.
            // Timer-driven lists may reach processAlertsAction on another thread than AlertFound's
            // caller. Where drops the empty lists that quiet windows produce.
            subscriptions =
                new CompositeDisposable(
                    alertsFound
                        .Buffer(TimeSpan.FromMilliseconds(500), 5)
                        .Where(x => x.Count > 0)
                        .Subscribe((alerts => { processAlertsAction(alerts); })));
        }

        public void AlertFound(AlertFoundInfo alertFoundInfo)
        {
            alertsFound.OnNext(alertFoundInfo);
        }

        public void Finished(FinishedInfo finishedInfo)
        {
            finishAction(finishedInfo);
        }
        
        public void PlagiarismFinished(PlagiarismFinishedInfo plagiarismFinishedInfo)
        {
            plagiarismFinishedAction(plagiarismFinishedInfo);
        }

        public void AlertRemoved(Removed removeMessage)
        {
            alertRemovedAction(removeMessage);
        }

        public void AlertChanged(AlertChanges alertChanges)
        {
            // ignored
        }

        public void Dispose()
        {
            // The subject itself stays alive, so later AlertFound calls reach no subscriber, while
            // Finished, PlagiarismFinished and AlertRemoved still call their delegates.
            subscriptions.Dispose();
        }
    }
}
