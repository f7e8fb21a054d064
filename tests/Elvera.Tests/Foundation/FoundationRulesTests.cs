using System.Collections.Generic;
using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Parallel.Tasks;
using Elvera.Common.Reactive;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Utils.Disposable;
using Elvera.Utils.StateMachine;
using System;
using System.Reactive.Subjects;
using Xunit;

namespace Elvera.Tests.Foundation
{
    public class FoundationRulesTests
    {
        [Fact]
        public void PropertiesReplayTheirValueAndSkipRepeatsUnlessObservingEach()
        {
            var property = new ObservableProperty<int>(1);
            var seen = new List<int>();
            var each = new List<int>();
            var changes = new List<int>();
            property.Subscribe(seen.Add);
            property.ObserveEach.Subscribe(each.Add);
            property.ObserveChanges.Subscribe(changes.Add);
            property.Set(1);
            property.Set(2);

            Assert.Equal(new[] { 1, 2 }, seen);
            Assert.Equal(new[] { 1, 1, 2 }, each);
            Assert.Equal(new[] { 2 }, changes);

            var source = new Subject<string>();
            var derived = source.AsDisposableProperty("none");
            var derivedValues = new List<string>();
            derived.Subscribe(derivedValues.Add);
            source.OnNext("a");
            Assert.Equal("a", derived.Value);
            derived.Dispose();
            source.OnNext("b");
            Assert.Equal(new[] { "none", "a" }, derivedValues);
        }

        [Fact]
        public async Task AsyncITaskMethodsAndEventsAwaitLikeTasks()
        {
            Assert.Equal(3, await Add(1, 2));
            await Assert.ThrowsAsync<KeyNotFoundException>(async () => await Fail());
            AsyncEvent<int> noListeners = null;
            await noListeners.InvokeSafe(1);

            var bag = new DisposeBag();
            var disposed = 0;
            bag.Add(Disposable.Create(() => disposed++), Disposable.Create(() => disposed++));
            bag.Clear();
            bag.Dispose();
            bag.Add(Disposable.Create(() => disposed++));
            Assert.Equal(3, disposed);
        }

        private static async ITask<int> Add(int a, int b)
        {
            await Task.Yield();
            return a + b;
        }

        private static async ITask Fail()
        {
            await Task.Yield();
            throw new KeyNotFoundException();
        }

        private sealed class Step : StateBase<Step>
        {
            private readonly Step _onEnter;
            public Step(string name, Step onEnter = null) { Name = name; _onEnter = onEnter; }
            public string Name { get; }
            public List<string> Entered { get; } = new List<string>();
            public override Step OnStateEnter() { Entered.Add(Name); return _onEnter; }
        }

        [Fact]
        public void TransitionsEnterEachReturnedStateAndNullStays()
        {
            var final = new Step("final");
            var passing = new Step("passing", final);
            var current = new Step("initial");
            var machine = new StateMachine<Step>(null, null, current);

            machine.Transition(s => null);
            machine.Transition(s => { current = s; return passing; });
            machine.Transition(s => { current = s; return null; });

            Assert.Equal(new[] { "passing" }, passing.Entered);
            Assert.Equal(new[] { "final" }, final.Entered);
            Assert.Same(final, current);
        }

        private sealed class Frame : ViewModelBase
        {
            private int _width;
            public int Width { get => _width; set => SetProperty(ref _width, value); }

            [ComputedProperty(nameof(Width))]
            public int Area => _width * 2;

            [ComputedProperty(nameof(Area))]
            public string Label => Area.ToString();
        }

        [Fact]
        public void ChangesNotifyTheComputedPropertiesBuiltOnThem()
        {
            var frame = new Frame();
            var changed = new List<string>();
            frame.PropertyChanged += (_, e) => changed.Add(e.PropertyName);
            frame.Width = 3;
            frame.Width = 3;
            Assert.Equal(new[] { "Width", "Area", "Label" }, changed);
        }
    }
}
