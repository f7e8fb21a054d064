using System;
using System.Collections.Generic;
using Microsoft.FSharp.Core;

namespace Elvera.Tracking.Felog
{
    /// <summary>
    /// Runs an action for a key at most once per interval: a call for a key that ran less than
    /// the interval ago is dropped, so a repeated report is held back.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class RateLimiter
    {
        internal TimeSpan interval;
        internal Dictionary<string, DateTime> lastRuns = new Dictionary<string, DateTime>();

        public RateLimiter(TimeSpan interval)
        {
            this.interval = interval;
        }

        public void Execute(string key, FSharpFunc<Unit, Unit> action)
        {
            DateTime now = DateTime.UtcNow;
            lock (this.lastRuns)
            {
                if (this.lastRuns.TryGetValue(key, out DateTime last) && now - last < this.interval)
                {
                    return;
                }
                this.lastRuns[key] = now;
            }
            action.Invoke(null);
        }
    }
}
