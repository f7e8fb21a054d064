using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>A submitted revision: how many messages it took, the sending, the alerts and alert changes that come for it, and its "finished".</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class SubmitResult
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int _submitCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal System.Threading.Tasks.Task _submitTask;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IObservable<Alert> _alerts;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IObservable<AlertChanges> _alertChanges;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal System.Threading.Tasks.Task<Finished> _finished;

        public SubmitResult(int submitCount, System.Threading.Tasks.Task submitTask, IObservable<Alert> alerts, IObservable<AlertChanges> alertChanges, System.Threading.Tasks.Task<Finished> finished)
        {
            this._submitCount = submitCount;
            this._submitTask = submitTask;
            this._alerts = alerts;
            this._alertChanges = alertChanges;
            this._finished = finished;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public int SubmitCount => this._submitCount;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public System.Threading.Tasks.Task SubmitTask => this._submitTask;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public IObservable<Alert> Alerts => this._alerts;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public IObservable<AlertChanges> AlertChanges => this._alertChanges;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public System.Threading.Tasks.Task<Finished> Finished => this._finished;
    }
}
