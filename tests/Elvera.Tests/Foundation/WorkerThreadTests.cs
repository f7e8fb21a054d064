using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Common.Parallel;
using Elvera.Common.Parallel.Tasks;
using Elvera.Common.Parallel.Threading;
using Elvera.Utils;
using Elvera.Utils.Dispatching;
using Elvera.Utils.NativeWorkerThread;
using Xunit;

namespace Elvera.Tests.Foundation
{
    public class WorkerThreadTests
    {
        [Fact]
        public async Task WorkerThreadRunsCriticalWorkFirstThenInOrderAndResumesAwaitsOnItself()
        {
            var factory = new NamedWorkerThreadFactory();
            var thread = factory.GetWorkerThread("test.worker", ApartmentState.MTA).IfLeft(e => throw e);
            Assert.Same(thread, factory.GetWorkerThread("test.worker", ApartmentState.STA).IfLeft(e => throw e));
            var order = new ConcurrentQueue<string>();
            using var gate = new ManualResetEventSlim();
            using var started = new ManualResetEventSlim();
            thread.Post(() =>
            {
                started.Set();
                gate.Wait();
            });
            started.Wait();
            thread.Post(() => order.Enqueue("regular 1"));
            thread.Post(() => order.Enqueue("regular 2"), Priority.Regular);
            thread.Post(() => order.Enqueue("critical"), Priority.Critical);
            Assert.True(thread.HasHigherOrSamePriorityTasks(Priority.Critical));
            gate.Set();

            // ExecuteSync waits behind the queued critical work and returns the worker's result.
            Assert.True(thread.ExecuteSync(() => thread.IsCurrentThread));
            Assert.Throws<InvalidOperationException>(() => thread.ExecuteSync(() => throw new InvalidOperationException()));

            var resumedOnWorker = new TaskCompletionSource<bool>();
            thread.Post(async () =>
            {
                await new WorkerThreadYieldAwaitable(thread);
                await Task.Delay(10);
                resumedOnWorker.SetResult(thread.IsCurrentThread);
            });
            Assert.True(await resumedOnWorker.Task);
            thread.ExecuteSync(() => { });
            Assert.Equal(new[] { "critical", "regular 1", "regular 2" }, order.ToArray());
            Assert.False(thread.HasHigherOrSamePriorityTasks(Priority.Regular));

            thread.Dispose();
            Assert.Throws<ObjectDisposedException>(() => thread.Post(() => { }));
        }

        [Fact]
        public void WorkThatThrowsIsReportedAndTheThreadKeepsRunning()
        {
            var reporter = new Reporter();
            using var thread = new WorkerThread("test.failing", ApartmentState.MTA);
            thread.SetReporter(reporter);
            thread.Post(() => throw new InvalidOperationException("broken"), Priority.Critical);
            Assert.Equal(7, thread.ExecuteSync(() => 7));
            Assert.Equal(("test.failing", "broken"), Assert.Single(reporter.Failures));
        }

        [Fact]
        public async Task TaskRunnerDelayAndTheThrottlersBuiltOnIt()
        {
            var runner = new TaskRunner();
            using var cancelled = new CancellationTokenSource();
            var pending = runner.Delay(TimeSpan.FromSeconds(30), cancelled.Token);
            cancelled.Cancel();
            Assert.Equal(DelayResult.Cancelled, await pending);
            Assert.Equal(DelayResult.Elapsed, await runner.Delay(1));

            // Signals within the interval restart the wait: the action runs once, after the last.
            var invocations = 0;
            using (var throttler = new DelayedInvokeThrottler(TimeSpan.FromMilliseconds(600), () => Interlocked.Increment(ref invocations), runner))
            {
                throttler.Signal();
                await Task.Delay(10);
                throttler.Signal();
                await Task.Delay(10);
                throttler.Signal();
                Assert.Equal(0, invocations);
                await WaitUntil(() => invocations > 0);
                await Task.Delay(700);
                Assert.Equal(1, invocations);
            }

            // Only the latest scheduled action runs; a cancelled one never does.
            var ran = new List<string>();
            var delayed = new DelayedExecution(runner);
            var first = delayed.ScheduleExecution(() => ran.Add("first"), 100);
            var second = delayed.ScheduleExecution(() => ran.Add("second"), 100);
            await Task.WhenAll(first, second);
            var cancelledOne = delayed.ScheduleExecution(() => ran.Add("cancelled"), 100);
            delayed.CancelScheduled();
            await cancelledOne;
            Assert.Equal(new[] { "second" }, ran);

            var throttle = new ThrottleDispatcher(runner, 100);
            Assert.False(throttle.IsThrottling());
            Assert.True(throttle.IsThrottling());
            await Task.Delay(400);
            Assert.False(throttle.IsThrottling());
        }

        private static async Task WaitUntil(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
            {
                await Task.Delay(20);
            }

            Assert.True(condition());
        }

        private sealed class Reporter : IWorkerThreadReporter
        {
            public ConcurrentQueue<(string, string)> Failures { get; } = new ConcurrentQueue<(string, string)>();

            public void ReportFailure(string workerThreadName, Exception exception) =>
                Failures.Enqueue((workerThreadName, exception.Message));
        }
    }
}
