/*
 * Extension methods raise an AsyncEvent taking zero to four arguments and always return an
 * awaitable task, so callers can await an event without first checking it for null.
 */
using System.Threading.Tasks;
namespace Elvera.Common.Batteries.Events {
  public static class AsyncEventExtensions {
    /// <summary>
    /// A null event is not invoked and gives Task.CompletedTask; a null result from Invoke is also
    /// replaced by Task.CompletedTask.
    /// </summary>
    public static Task InvokeSafe(this AsyncEvent @event) => @event == null ? Task.CompletedTask : @event.Invoke() ?? Task.CompletedTask;
    public static Task InvokeSafe<T1>(this AsyncEvent<T1> @event, T1 arg1) => @event == null ? Task.CompletedTask : @event.Invoke(arg1) ?? Task.CompletedTask;
    public static Task InvokeSafe<T1, T2>(this AsyncEvent<T1, T2> @event, T1 arg1, T2 arg2) => @event == null ? Task.CompletedTask : @event.Invoke(arg1, arg2) ?? Task.CompletedTask;
    public static Task InvokeSafe<T1, T2, T3>(this AsyncEvent<T1, T2, T3> @event, T1 arg1, T2 arg2, T3 arg3) => @event == null ? Task.CompletedTask : @event.Invoke(arg1, arg2, arg3) ?? Task.CompletedTask;
    /// <summary>
    /// The overloads differ only in how many arguments are passed through, unchanged and in order.
    /// </summary>
    public static Task InvokeSafe<T1, T2, T3, T4>(this AsyncEvent<T1, T2, T3, T4> @event, T1 arg1, T2 arg2, T3 arg3, T4 arg4) => @event == null ? Task.CompletedTask : @event.Invoke(arg1, arg2, arg3, arg4) ?? Task.CompletedTask;
  }
}
