// Part of the stand-in for ReactiveUI's old API (see ReactiveCommand.cs): what the factories of the old
// non-generic ReactiveCommand return. It is a ReactiveUI 20.1.1 ReactiveCommand<TParam, TResult>, so it
// goes where the current API is expected, and converts to the old non-generic ReactiveCommand, so it
// also goes where the old one is.
using System;
using System.Reactive.Concurrency;

namespace ReactiveUI
{
    public class LegacyReactiveCommand<TParam, TResult> : ReactiveCommand<TParam, TResult>
    {
        internal LegacyReactiveCommand(Func<TParam, IObservable<TResult>> execute, IObservable<bool> canExecute, IScheduler outputScheduler)
            : base(execute, canExecute, outputScheduler)
        {
        }

        public static implicit operator ReactiveCommand(LegacyReactiveCommand<TParam, TResult> command) => new ReactiveCommand(command);
    }
}
