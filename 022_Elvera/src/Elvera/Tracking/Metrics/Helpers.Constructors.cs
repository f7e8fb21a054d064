using System.Collections.Concurrent;
using Elvera.AddIn.Interfaces;
using Microsoft.FSharp.Core;

namespace Elvera.Tracking.Metrics
{
    public static partial class Helpers
    {
        partial class FunctionMeasurable
        {
            internal FunctionMeasurable(FSharpFunc<Unit, Unit> measure)
            {
                this.measure = measure;
            }
        }

        partial class FunctionSingleMetric
        {
            internal FunctionSingleMetric(FSharpFunc<System.TimeSpan, Unit> measure)
            {
                this.measure = measure;
            }
        }

        partial class CheckpointMetric
        {
            internal CheckpointMetric(ConcurrentDictionary<string, System.TimeSpan> checkpoints, ConcurrentDictionary<string, IMeasurable> checkpointMeasures,
                FSharpRef<bool> isStarted, FSharpFunc<Unit, Unit> start, FSharpFunc<Unit, Unit> finish, object lockObj)
            {
                this.checkpoints = checkpoints;
                this.checkpointMeasures = checkpointMeasures;
                this.isStarted = isStarted;
                this.start = start;
                this.finish = finish;
                this.lockObj = lockObj;
            }
        }

        /// <summary>Runs f under the lock, so a metric's steps from several threads do not interleave.</summary>
        static T lockedWithResult<T>(object lockObj, FSharpFunc<Unit, T> f)
        {
            lock (lockObj)
            {
                return f.Invoke(null);
            }
        }
    }
}
