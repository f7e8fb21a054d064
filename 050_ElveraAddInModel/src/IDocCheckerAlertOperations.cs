/*
 * Declares the callbacks through which results of a document check arrive, most of them tagged
 * with a revision number; the interface fixes no call order and includes no implementation.
 */
using System;
using Elvera.Api.Data;

namespace Elvera.AddIn.Model
{
    public interface IDocCheckerAlertOperations
    {
        bool OnAlertReceived(int revision, Alert alert, Action action);
        void OnFinishedRevision(Finished finishedRevision, int revision, TimeSpan checkTime, int alertsCount, int submitLength);
        void OnFinishedPlagiarismRevision(int revision, int prevSendRevision);
        void OnAlertChanges(AlertChanges alertChanges);
        void OnAlertRemoved(Removed removeMessage);
    }
}
