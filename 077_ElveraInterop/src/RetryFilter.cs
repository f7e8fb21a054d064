namespace Elvera.Interop
{
    using System;
    using System.Threading;
    using Microsoft.FSharp.Core;

    public static partial class RetryFilter
    {
        internal sealed partial class FilterScope
        {
            public FilterScope(Thread thread)
            {
                this.thread = thread;
            }
        }

        internal static partial class Impl
        {
            /// <summary>The thread's filter is registered while its count is above 0 and revoked when it falls to 0.</summary>
            internal static void updateFilterState(MessageFilterImpl.RetryMessageFilter filter, int count)
            {
                if (count > 0 && !filter.isEnabled)
                {
                    var hr = filter.TryEnable();
                    if (hr != 0)
                    {
                        MessageFilterImpl.log.Debug<int, int>("Couldn't register the retry filter: hr = {0}, count = {1}", hr, count);
                    }
                }
                else if (count <= 0 && filter.isEnabled)
                {
                    var hr = filter.TryDisable();
                    if (hr != 0)
                    {
                        MessageFilterImpl.log.Debug<int, int>("Couldn't revoke the retry filter: hr = {0}, count = {1}", hr, count);
                    }
                }
            }

            [CompilationArgumentCounts(new int[] { 1, 1, 1, 1 })]
            internal static Tuple<TFilter, TCount> updateFn<TCount, TThread, TFilter>(FSharpFunc<TCount, TCount> f, TThread thread, TFilter filter, TCount count)
            {
                return new Tuple<TFilter, TCount>(filter, f.Invoke(count));
            }

            internal static void retainFilter(Thread thread)
            {
                var state = Impl.filterState.AddOrUpdate(thread, Impl.FilterEnabler.Invoke, Impl.IncrementFilterState.Invoke);
                Impl.updateFilterState(state.Item1, state.Item2);
            }

            internal static void releaseFilter(Thread thread)
            {
                var state = Impl.filterState.AddOrUpdate(thread, Impl.FilterDisabler.Invoke, Impl.DecrementFilterState.Invoke);
                Impl.updateFilterState(state.Item1, state.Item2);
            }
        }
    }
}
