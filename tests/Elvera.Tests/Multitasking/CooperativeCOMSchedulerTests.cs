using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Multitasking;
using Xunit;
using Unit = System.Reactive.Unit;

namespace Elvera.Tests.Multitasking
{
    public class CooperativeCOMSchedulerTests : IDisposable
    {
        private readonly Subject<EventArgs> tick = new Subject<EventArgs>();
        private readonly Thread wordThread;
        private volatile bool stopped;
        private int tickCount;

        // The test's Word thread: it raises a tick every 10 ms, like the shared WinForms timer.
        public CooperativeCOMSchedulerTests()
        {
            wordThread = new Thread(() =>
            {
                while (!stopped)
                {
                    tickCount++;
                    tick.OnNext(EventArgs.Empty);
                    Thread.Sleep(10);
                }
            }) { IsBackground = true };
            wordThread.Start();
        }

        public void Dispose()
        {
            stopped = true;
            wordThread.Join();
        }

        private CooperativeCOMScheduler Create(Func<IEnumerable<Unit>> periodicJob)
        {
            return new CooperativeCOMScheduler(wordThread, tick,
                new[] { Tuple.Create(ScheduleMode.MainThread, periodicJob) });
        }

        [Fact]
        public async Task PeriodicJobRunsInTimeSlicesAndPostedWorkReportsResultsAndErrors()
        {
            var steps = new List<Tuple<Thread, int>>();
            var firstRound = new TaskCompletionSource<bool>();
            IEnumerable<Unit> Job()
            {
                for (var i = 0; i < 10; i++)
                {
                    Thread.Sleep(20);
                    steps.Add(Tuple.Create(Thread.CurrentThread, tickCount));
                    yield return Unit.Default;
                }
                firstRound.TrySetResult(true);
            }

            var scheduler = Create(Job);
            scheduler.Start();

            var ranOn = await scheduler.RunInWordThread(() => Thread.CurrentThread);
            var error = await Assert.ThrowsAnyAsync<Exception>(
                () => scheduler.RunInWordThread<int>(() => throw new InvalidOperationException("boom")));
            Assert.True(await Task.WhenAny(firstRound.Task, Task.Delay(10000)) == firstRound.Task);
            scheduler.Stop();
            scheduler.Dispose();

            Assert.Same(wordThread, ranOn);
            Assert.Equal("boom", Assert.IsType<InvalidOperationException>(error.GetBaseException()).Message);
            Assert.False(scheduler.ContainsUnfinishedTasks);
            var round = steps.Take(10).ToList();
            Assert.All(round, s => Assert.Same(wordThread, s.Item1));
            // 10 steps of 20 ms in slices of 50 ms: the job yields to the thread several times.
            Assert.True(round.Select(s => s.Item2).Distinct().Count() >= 3);
        }

        [Fact]
        public async Task PostedWorkWaitsWhileStoppedAndRunsAfterStart()
        {
            var scheduler = Create(Enumerable.Empty<Unit>);
            var done = scheduler.RunInWordThread(() => { });
            await Task.Delay(200);
            Assert.False(done.IsCompleted);
            Assert.True(scheduler.ContainsUnfinishedTasks);

            scheduler.Start();
            Assert.True(await Task.WhenAny(done, Task.Delay(10000)) == done);
            Assert.False(scheduler.ContainsUnfinishedTasks);
            scheduler.Stop();
            scheduler.Dispose();
        }
    }
}
