/*
 * Builds timing objects from F# callbacks. A single metric starts a stopwatch and reports the
 * elapsed time to its callback. A checkpoint metric keeps named checkpoint timers. The
 * dictionaries, the started flag and the start and finish closures are built once in
 * createCheckpointsMetric and shared with CheckpointMetric. Callers call Start, then any number of
 * CheckpointStart and CheckpointEnd pairs, then Finish, which hands the dictionary of checkpoint
 * durations to the callback.
 */
using Elvera.AddIn.Interfaces;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace Elvera.Tracking.Metrics
{
    public static partial class Helpers
    {
        /// <summary>
        /// Wraps an F# unit-to-unit function so it can be used as an IMeasurable.
        /// </summary>
        public static IMeasurable createMeasurable(FSharpFunc<Unit, Unit> measure) => new FunctionMeasurable(measure); 

        public static ISingleMetric createSingleMetric(FSharpFunc<TimeSpan, Unit> measure) => new FunctionSingleMetric(measure);

        /// <summary>
        /// When isOneTime is true, the metric can be restarted only until its first completed
        /// Finish.
        /// </summary>
        public static ICheckpointMetric createCheckpointsMetric(
            bool isOneTime, FSharpFunc<ConcurrentDictionary<string, TimeSpan>, Unit> measure)
        {
            // Shared by the start closure and CheckpointMetric: each checkpoint name maps to its
            // last measured duration.
            ConcurrentDictionary<string, TimeSpan> checkpoints = new ConcurrentDictionary<string, TimeSpan>();
            // Holds checkpoint timers that are still open, keyed by name; Finish reports only
            // while this is empty.
            ConcurrentDictionary<string, IMeasurable> checkpointMeasures = new ConcurrentDictionary<string, IMeasurable>();

            // Held in an FSharpRef so the closures and CheckpointMetric all read and write the
            // same flag.
            FSharpRef<bool> isStarted = new FSharpRef<bool>(false);
            // Becomes false only after a Finish that reports, not when Start is called.
            bool isFirstStart = true;

            FSharpFunc<Unit, Unit> start = FSharpFunc<Unit, Unit>.FromConverter(_ => { 
                if (isOneTime && !isFirstStart)
                    return null;
                // Old results are cleared first, then each still-open timer is stopped. Stopping a
                // timer records its elapsed time into the newly cleared checkpoints.
                checkpoints.Clear();
                SeqModule.Iterate(FSharpFunc<IMeasurable, Unit>.FromConverter(cm => { cm.Measure(); return null; }), checkpointMeasures.Values);
                checkpointMeasures.Clear();
                isStarted.contents = true;
                return null;
            });
            FSharpFunc<Unit, Unit> finish = FSharpFunc<Unit, Unit>.FromConverter(_1 => {
                // If a checkpoint is still open or Start was never called, Finish does nothing and
                // the metric stays started.
                if (isStarted.contents && checkpointMeasures.Count == 0)
                {
                    measure.Invoke(checkpoints);
                    isFirstStart = false;
                    isStarted.contents = false;
                }
                return null;
            });

            object lockObj = new object();

            // All four operations pass this same lockObj to lockedWithResult.
            return new CheckpointMetric(checkpoints, checkpointMeasures, isStarted, start, finish, lockObj);
        }
        
        partial class FunctionMeasurable : IMeasurable
        {
            public FSharpFunc<Unit, Unit> measure;
            void IMeasurable.Measure()
            {
                // F# unit is represented as null.
                this.measure.Invoke(null);
            }
        }

        partial class FunctionSingleMetric : ISingleMetric
        {
            public FSharpFunc<TimeSpan, Unit> measure;

            IMeasurable ISingleMetric.Start()
            {
                return Helpers.CreateStopwatchMeasurable(measure, null);
            }
        }

        /// <summary>
        /// The stopwatch starts when this is called, not when Measure runs. Because the timer stays
        /// stopped, a second Measure reports the same elapsed time again.
        /// </summary>
        static IMeasurable CreateStopwatchMeasurable(FSharpFunc<TimeSpan, Unit> measure, Unit unitVar0)
        {
            Stopwatch timer = Stopwatch.StartNew();

            return createMeasurable(FSharpFunc<Unit, Unit>.FromConverter((_arg1) =>
                {
                    timer.Stop();
                    return measure.Invoke(timer.Elapsed);
                }
            ));
        }

        partial class CheckpointMetric : ICheckpointMetric
        {
            public ConcurrentDictionary<string, TimeSpan> checkpoints;
            public ConcurrentDictionary<string, IMeasurable> checkpointMeasures;

            public FSharpFunc<Unit, Unit> start;
            public FSharpFunc<Unit, Unit> finish;

            public FSharpRef<bool> isStarted;
            public object lockObj;

            void ICheckpointMetric.Start()
            {
                lockedWithResult<Unit>(this.lockObj, this.start);
            }

            void ICheckpointMetric.CheckpointStart(string mark)
            {
                lockedWithResult<Unit>(this.lockObj, FSharpFunc<Unit, Unit>.FromConverter(_arg4 => 
                {
                    StartCheckpoint(this.checkpoints, this.checkpointMeasures, this.isStarted, mark);
                    return null;
                }));
            }

            void ICheckpointMetric.CheckpointEnd(string mark)
            {
                lockedWithResult<Unit>(this.lockObj, FSharpFunc<Unit, Unit>.FromConverter(_arg5 =>
                {
                    EndCheckpoint(this.checkpointMeasures, mark);
                    return null;
                }));
            }

            void ICheckpointMetric.Finish()
            {
                lockedWithResult<Unit>(this.lockObj, this.finish);
            }
        }

        static void StartCheckpoint(ConcurrentDictionary<string, TimeSpan> checkpoints, 
            ConcurrentDictionary<string, IMeasurable> checkpointMeasures, FSharpRef<bool> isStarted, string mark)
        {
            // Checkpoints started before Start, or after a reporting Finish, are ignored.
            if (isStarted.contents)
            {
                ISingleMetric sm = createSingleMetric(FSharpFunc<TimeSpan, Unit>.FromConverter((elapsed) => 
                {
                    // The last measurement of a name wins. The stored span is always elapsed,
                    // whether the entry is added or replaced.
                    TimeSpan span = checkpoints.AddOrUpdate(mark, elapsed, 
                            (_arg2, _arg1) => { return elapsed; });
                    return null;
                }));

                IMeasurable cm = sm.Start();

                // Starting an open name again closes the old timer and replaces it. For example,
                // starting "a" at 0 ms and again at 5 ms records 5 ms for "a" and begins a new
                // timer.
                IMeasurable cm_1 = checkpointMeasures.AddOrUpdate(mark, cm,
                    (_arg3, oldValue) =>
                    {
                        oldValue.Measure();
                        return cm;
                    });
            }
        }

        static void EndCheckpoint(ConcurrentDictionary<string, IMeasurable> checkpointMeasures, string mark)
        {
            IMeasurable item;
            // Ending a name that is not open, such as one already ended, does nothing.
            if (checkpointMeasures.TryGetValue(mark, out item))
            {
                // The time is recorded before the entry is removed. Finish can report only once
                // every open name has been removed.
                item.Measure();
                IMeasurable item_1;
                bool value = checkpointMeasures.TryRemove(mark, out item_1);
            }
        }
    }
}
