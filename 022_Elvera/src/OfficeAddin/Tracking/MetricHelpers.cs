using System.Collections.Generic;
using Elvera.Tracking.Statsc;
using Microsoft.FSharp.Control;

namespace OfficeAddin.Tracking
{
    internal static partial class MetricHelpers
    {
        internal sealed partial class SendResultHandler
        {
            internal SendResultHandler(StatscClient @this, string dataString)
            {
                this.@this = @this;
                this.dataString = dataString;
            }
        }

        internal sealed partial class SendStatsAsync
        {
            internal SendStatsAsync(StatscClient @this, IEnumerable<Metric> metrics)
            {
                this.@this = @this;
                this.metrics = metrics;
            }
        }

        internal sealed partial class LogSendFailureHandler
        {
            internal LogSendFailureHandler(StatscClient @this)
            {
                this.@this = @this;
            }
        }

        internal sealed partial class TryWithSend
        {
            internal TryWithSend(StatscClient @this, FSharpAsync<Microsoft.FSharp.Core.Unit> computation)
            {
                this.@this = @this;
                this.computation = computation;
            }
        }

        internal sealed partial class SendStatsDelayed
        {
            internal SendStatsDelayed(StatscClient @this, IEnumerable<Metric> metrics)
            {
                this.@this = @this;
                this.metrics = metrics;
            }
        }
    }
}
