using System;
using System.Threading.Tasks;
using LanguageExt;

namespace Elvera.Common.Batteries
{
  /// <summary>
  /// Option's Map and IfNone on an Option still to come, so callers can chain them before one await.
  /// </summary>
  public static class TaskOptionExtensions
  {
    public static async Task<Option<B>> Map<A, B>(this Task<Option<A>> maybeValueTask, Func<A, B> map) =>
      (await maybeValueTask).Map(map);

    public static async Task<A> IfNone<A>(this Task<Option<A>> maybeValueTask, A noneValue) =>
      (await maybeValueTask).IfNone(noneValue);
  }
}
