// Stand-in for ReactiveUI's oldest ReactiveCommand<T> (one type argument, an object parameter), which no
// served version has: a ReactiveUI 20.1.1 ReactiveCommand<object, T>. ReactiveCommand.CreateAsyncTask
// makes it.
using System;
using System.Reactive.Concurrency;

namespace ReactiveUI
{
    public class ReactiveCommand<T> : ReactiveCommand<object, T>
    {
        internal ReactiveCommand(Func<object, IObservable<T>> execute, IObservable<bool> canExecute, IScheduler outputScheduler)
            : base(execute, canExecute, outputScheduler)
        {
        }
    }
}
