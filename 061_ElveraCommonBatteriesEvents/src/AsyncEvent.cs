using System.Threading.Tasks;
namespace Elvera.Common.Batteries.Events {
  /// <summary>
  /// Events whose listeners return a task; AsyncEventExtensions.InvokeSafe awaits them.
  /// </summary>
  public delegate Task AsyncEvent();

  public delegate Task AsyncEvent<in T1>(T1 arg1);

  public delegate Task AsyncEvent<in T1, in T2>(T1 arg1, T2 arg2);

  public delegate Task AsyncEvent<in T1, in T2, in T3>(T1 arg1, T2 arg2, T3 arg3);

  public delegate Task AsyncEvent<in T1, in T2, in T3, in T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);
}
