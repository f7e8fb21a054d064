namespace Elvera.Interop
{
    using System;
    using System.Threading;
    using Microsoft.FSharp.Core;

    internal static partial class MessageFilterImpl
    {
        internal partial class RetryMessageFilter
        {
            /// <summary>CoRegisterMessageFilter acts on the calling thread: a filter stays with the thread that first used it.</summary>
            internal void checkThread()
            {
                var current = Thread.CurrentThread;
                if (this.thread == null)
                {
                    this.thread = FSharpOption<Thread>.Some(current);
                }
                else if (!object.ReferenceEquals(this.thread.Value, current))
                {
                    throw new InvalidOperationException("RetryMessageFilter is used on another thread than its own");
                }
            }
        }
    }
}
