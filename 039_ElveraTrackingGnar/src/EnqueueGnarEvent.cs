using System;
using System.Threading.Tasks;
using Microsoft.FSharp.Core;

namespace Elvera.Tracking.Gnar
{
    /// <summary>
    /// An item of GnarClient's queue: a full event, a lite event, or a flush marker whose
    /// completion source is set once the events queued before it are sent.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class EnqueueGnarEvent
    {
        public static EnqueueGnarEvent NewEvent(GnarEvent item)
        {
            return new Event(item);
        }

        public static EnqueueGnarEvent NewLiteEvent(GnarEvent item)
        {
            return new LiteEvent(item);
        }

        public static EnqueueGnarEvent NewFlush(TaskCompletionSource<bool> item)
        {
            return new Flush(item);
        }

        [Serializable]
        public sealed class Event : EnqueueGnarEvent
        {
            internal readonly GnarEvent item;

            internal Event(GnarEvent item)
            {
                this.item = item;
            }

            public GnarEvent Item
            {
                get { return this.item; }
            }
        }

        [Serializable]
        public sealed class LiteEvent : EnqueueGnarEvent
        {
            internal readonly GnarEvent item;

            internal LiteEvent(GnarEvent item)
            {
                this.item = item;
            }

            public GnarEvent Item
            {
                get { return this.item; }
            }
        }

        [Serializable]
        public sealed class Flush : EnqueueGnarEvent
        {
            internal readonly TaskCompletionSource<bool> item;

            internal Flush(TaskCompletionSource<bool> item)
            {
                this.item = item;
            }

            public TaskCompletionSource<bool> Item
            {
                get { return this.item; }
            }
        }
    }
}
