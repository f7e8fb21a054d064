using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>A proofreading job that was made: when it is estimated to be done, and when it is due.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class ProofitCreateJobSuccess
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DateTime _estimatedDate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DateTime _dueDate;

        public ProofitCreateJobSuccess(DateTime estimatedDate, DateTime dueDate)
        {
            this._estimatedDate = estimatedDate;
            this._dueDate = dueDate;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public DateTime EstimatedDate => this._estimatedDate;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public DateTime DueDate => this._dueDate;
    }
}
