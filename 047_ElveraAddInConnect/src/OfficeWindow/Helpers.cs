/*
 * Builds readable one-line or multi-line status dumps of an object by evaluating a list of
 * property-selector expressions against it. Each entry pairs a name derived from the expression's
 * text with the evaluated value. A failing name or value becomes that exception's message, so one
 * bad property does not stop the dump.
 */
namespace Elvera.AddIn.Connect.OfficeWindow
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Linq.Expressions;

  using Interfaces;

  using Batteries;

  public static class Helpers
  {
    public static string SerializeState<T>(T @this, params Expression<Func<T, object>>[] typeSpecificValues)
    {
      // Each selector is compiled and run separately through GetParam, so every property is read
      // from the live object at call time.
      var comSpecificValues = typeSpecificValues.Select(x => $" - {GetExpressionName(@this, x.Body)}: {GetParam(@this, x)}");

      return $"{@this.GetType().FullName} - object status:\n" + string.Join(Environment.NewLine, comSpecificValues);
    }

    public static string SerializeOfficeWindow<T>(T @this, params Expression<Func<T, object>>[] typeSpecificValues)
      where T : IOfficeWindow
    {
      // These eight fields are always listed first for any IOfficeWindow; the caller's extra
      // selectors follow them in the order given.
      var commonValues = new Expression<Func<T, object>>[]
       {
         x => x.Id,
         x => x.Hwnd,
         x => x.TextAreaHwnd,
         x => x.VScrollHwnd,
         x => x.Top,
         x => x.Left,
         x => x.Height,
         x => x.Width,
       };

      var comSpecificValues = commonValues.Concat(typeSpecificValues).Select(x => $"{GetExpressionName(@this, x.Body)} = {GetParam(@this, x)}");

      return $"{@this.GetType().FullName} - ComObject status: {string.Join(" | ", comSpecificValues)}";
    }

    /// <summary>
    /// Compiles the expression on every call and calls ToString on the result; Utils.Try is given a
    /// fallback that turns any exception, including one from a null result, into its message text.
    /// </summary>
    private static string GetParam<T>(T @this, Expression<Func<T, object>> expr) =>
      Utils.Try(
          () => expr.Compile().Invoke(@this).ToString(),
          e => e.Message);

    /// <summary>
    /// Turns the expression text into a name by replacing "x.", "Convert(", ")" and "." with
    /// underscores; for example x =&gt; x.Hwnd has the body text "x.Hwnd", which becomes "_Hwnd".
    /// The first replacement only matches when the lambda parameter is named x.
    /// </summary>
    private static string GetExpressionName<T>(T @this, Expression expression) =>
      Utils.Try(
          () => expression.ToString().Replace("x.", "_").Replace("Convert(", "_").Replace(")", "_").Replace(".", "_"),
          e => e.Message);
  }
}
