/*
 * Declares a disposable stats client that increments named counters and records named timer
 * values.
 */
using System;
using Microsoft.FSharp.Core;

namespace Elvera.Tracking.Statsc
{
    [Interface]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public interface IStatscClient : IDisposable
    {
        void Increment(string p0, int p1);
        void Timer(string p0, double p1);
    }
}
