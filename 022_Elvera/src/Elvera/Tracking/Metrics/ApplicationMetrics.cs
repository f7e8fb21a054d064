/*
 * Declares two contracts: one for application startup timing marks, whose finishing calls return
 * IMeasurable results, and a generic store that saves marks with optional timestamps and measures
 * spans between them.
 */
using System;
using Elvera.AddIn.Interfaces;
using Microsoft.FSharp.Core;

namespace Elvera.Tracking.Metrics
{
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public interface IApplicationsMetrics
    {
        /// <summary>
        /// Takes a nullable DateTime, unlike the store below, which uses FSharpOption.
        /// </summary>
        void OnConnectedComplete(DateTime? dateTime);

        IMeasurable Inited();

        void CheckUserStart();

        IMeasurable CheckUserFinish();

        IUIInitializationMetrics UIInitializationMetrics { get; }
    }

    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public interface IMetricStore<metric>
    {
        [CompilationArgumentCounts(new[] { 1, 1 })]
        void MarkSaveOld(FSharpOption<DateTime> dateTime, metric mark);

        [CompilationArgumentCounts(new[] { 1, 1 })]
        void MarkSaveNew(FSharpOption<DateTime> dateTime, metric mark);

        [CompilationArgumentCounts(new[] { 1, 1 })]
        FSharpOption<TimeSpan> Measure(metric markStart, metric markFinish);
    }
}
