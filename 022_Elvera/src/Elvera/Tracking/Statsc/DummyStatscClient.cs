using System;
using Microsoft.FSharp.Core;

namespace Elvera.Tracking.Statsc
{
    /// <summary>A statsd client that drops every metric (the add-in binds it where no stats server is used).</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class DummyStatscClient : IStatscClient, IDisposable
    {
        void IStatscClient.Increment(string name, int value)
        {
        }

        void IStatscClient.Timer(string name, double value)
        {
        }

        void IDisposable.Dispose()
        {
        }
    }
}
