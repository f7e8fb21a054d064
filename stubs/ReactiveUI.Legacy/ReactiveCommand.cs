// Stand-in for ReactiveUI's old non-generic ReactiveCommand, which the served ReactiveUI 20.1.1 no
// longer has (there ReactiveCommand is only a static class of factories). The add-in keeps commands in
// properties of this type and creates them with the factories, so this class is both: its factories
// build ReactiveUI 20 commands (LegacyReactiveCommand<,>, which convert to this type), and an instance
// of it is a WPF command that runs the command it was made from. See ReactiveUI.Legacy.csproj for why
// the files of this folder are compiled into the project that uses them.
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ReactiveUI
{
    public class ReactiveCommand : ICommand
    {
        private readonly ICommand command;

        internal ReactiveCommand(ICommand command)
        {
            this.command = command;
        }

        event EventHandler ICommand.CanExecuteChanged
        {
            add { command.CanExecuteChanged += value; }
            remove { command.CanExecuteChanged -= value; }
        }

        bool ICommand.CanExecute(object parameter) => command.CanExecute(parameter);

        void ICommand.Execute(object parameter) => command.Execute(parameter);

        /// <summary>A command that a view model exposes as ReactiveCommand&lt;object, Unit&gt; handed on as an old one.</summary>
        public static implicit operator ReactiveCommand(ReactiveCommandBase<object, Unit> command) => new ReactiveCommand(command);

        public static LegacyReactiveCommand<Unit, Unit> Create(Action execute, IObservable<bool> canExecute = null, IScheduler outputScheduler = null) =>
            Build<Unit, Unit>(_ => Observable.Defer(() =>
            {
                execute();
                return Observable.Return(Unit.Default);
            }), canExecute, outputScheduler);

        public static LegacyReactiveCommand<Unit, TResult> Create<TResult>(Func<TResult> execute, IObservable<bool> canExecute = null, IScheduler outputScheduler = null) =>
            Build<Unit, TResult>(_ => Observable.Defer(() => Observable.Return(execute())), canExecute, outputScheduler);

        public static LegacyReactiveCommand<TParam, Unit> Create<TParam>(Action<TParam> execute, IObservable<bool> canExecute = null, IScheduler outputScheduler = null) =>
            Build<TParam, Unit>(parameter => Observable.Defer(() =>
            {
                execute(parameter);
                return Observable.Return(Unit.Default);
            }), canExecute, outputScheduler);

        public static LegacyReactiveCommand<TParam, TResult> Create<TParam, TResult>(Func<TParam, TResult> execute, IObservable<bool> canExecute = null, IScheduler outputScheduler = null) =>
            Build<TParam, TResult>(parameter => Observable.Defer(() => Observable.Return(execute(parameter))), canExecute, outputScheduler);

        public static LegacyReactiveCommand<Unit, Unit> CreateFromTask(Func<Task> execute, IObservable<bool> canExecute = null, IScheduler outputScheduler = null) =>
            Build<Unit, Unit>(_ => Observable.FromAsync(execute), canExecute, outputScheduler);

        public static LegacyReactiveCommand<Unit, TResult> CreateFromTask<TResult>(Func<Task<TResult>> execute, IObservable<bool> canExecute = null, IScheduler outputScheduler = null) =>
            Build<Unit, TResult>(_ => Observable.FromAsync(execute), canExecute, outputScheduler);

        public static LegacyReactiveCommand<TParam, Unit> CreateFromTask<TParam>(Func<TParam, Task> execute, IObservable<bool> canExecute = null, IScheduler outputScheduler = null) =>
            Build<TParam, Unit>(parameter => Observable.FromAsync(() => execute(parameter)), canExecute, outputScheduler);

        public static LegacyReactiveCommand<TParam, TResult> CreateFromTask<TParam, TResult>(Func<TParam, Task<TResult>> execute, IObservable<bool> canExecute = null, IScheduler outputScheduler = null) =>
            Build<TParam, TResult>(parameter => Observable.FromAsync(() => execute(parameter)), canExecute, outputScheduler);

        /// <summary>The oldest factory: a command of one result type whose parameter is an object.</summary>
        public static ReactiveCommand<Unit> CreateAsyncTask(IObservable<bool> canExecute, Func<object, Task> executeAsync, IScheduler scheduler = null) =>
            new ReactiveCommand<Unit>(parameter => Observable.FromAsync(() => executeAsync(parameter)),
                canExecute ?? Observable.Return(true), scheduler ?? RxApp.MainThreadScheduler);

        private static LegacyReactiveCommand<TParam, TResult> Build<TParam, TResult>(Func<TParam, IObservable<TResult>> execute, IObservable<bool> canExecute, IScheduler outputScheduler) =>
            new LegacyReactiveCommand<TParam, TResult>(execute, canExecute ?? Observable.Return(true), outputScheduler ?? RxApp.MainThreadScheduler);
    }
}
