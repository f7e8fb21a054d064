using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Elvera.Common.Parallel.Tasks
{
    /// <summary>
    /// An awaitable unit of work that async methods can return: an "async ITask" method runs like
    /// an "async Task" one.
    /// </summary>
    [AsyncMethodBuilder(typeof(TaskBuilder))]
    public interface ITask
    {
        TaskAwaiter GetAwaiter();
    }

    [AsyncMethodBuilder(typeof(TaskBuilder<>))]
    public interface ITask<TResult>
    {
        TaskAwaiter<TResult> GetAwaiter();
    }

    internal sealed class TaskWrapper : ITask
    {
        private readonly Task _task;

        public TaskWrapper(Task task) => _task = task;

        public TaskAwaiter GetAwaiter() => _task.GetAwaiter();
    }

    internal sealed class TaskWrapper<TResult> : ITask<TResult>
    {
        private readonly Task<TResult> _task;

        public TaskWrapper(Task<TResult> task) => _task = task;

        public TaskAwaiter<TResult> GetAwaiter() => _task.GetAwaiter();
    }

    /// <summary>
    /// The builder the compiler uses for "async ITask" methods; it delegates to Task's builder.
    /// </summary>
    public struct TaskBuilder
    {
        private AsyncTaskMethodBuilder _builder;

        public static TaskBuilder Create() => new TaskBuilder { _builder = AsyncTaskMethodBuilder.Create() };

        public ITask Task => new TaskWrapper(_builder.Task);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine =>
            _builder.Start(ref stateMachine);

        public void SetStateMachine(IAsyncStateMachine stateMachine) => _builder.SetStateMachine(stateMachine);

        public void SetResult() => _builder.SetResult();

        public void SetException(Exception exception) => _builder.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
            _builder.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            _builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }

    public struct TaskBuilder<TResult>
    {
        private AsyncTaskMethodBuilder<TResult> _builder;

        public static TaskBuilder<TResult> Create() => new TaskBuilder<TResult> { _builder = AsyncTaskMethodBuilder<TResult>.Create() };

        public ITask<TResult> Task => new TaskWrapper<TResult>(_builder.Task);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine =>
            _builder.Start(ref stateMachine);

        public void SetStateMachine(IAsyncStateMachine stateMachine) => _builder.SetStateMachine(stateMachine);

        public void SetResult(TResult result) => _builder.SetResult(result);

        public void SetException(Exception exception) => _builder.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
            _builder.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            _builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }
}
