/*
 * Joins five or six results that share the error type b into one result holding a tuple of their
 * values. Each method checks its arguments left to right and returns the first error it finds, so
 * later arguments are never examined once one fails. The tuple is built only when every argument
 * is Ok. Warning 1591, about missing XML doc comments, is switched off for the file.
 */
#pragma warning disable 1591

namespace Elvera.Batteries.Errors {
  /// <summary>
  ///   Combinators that join several results with the same error type into one result of a tuple.
  /// </summary>
  public static partial class Result {
    /// <summary>
    ///   Takes 5 results (and error types are equal) and return result with all results.
    /// </summary>
    public static Result<global::System.Tuple<a, c, d, e, f>, b> tuple5<a, b, c, d, e, f>(Result<a, b> c1, Result<c, b> c2, Result<d, b> c3, Result<e, b> c4, Result<f, b> c5) {
      // The first error wins: for tuple5(Ok 1, Error "x", Error "y", Ok 2, Ok 3), c1 passes, c2
      // returns Error "x", and the error in c3 is never seen.
      var error1 = c1 as Result<a, b>.Error;
      if (error1 != null) {
        return Result<global::System.Tuple<a, c, d, e, f>, b>.NewError(error1.item);
      }
      // Any c1 that is not an Error is cast to Ok. A null c1 also gets past the Error test, then
      // throws NullReferenceException when item is read.
      var value1 = ((Result<a, b>.Ok)c1).item;

      var error2 = c2 as Result<c, b>.Error;
      if (error2 != null) {
        return Result<global::System.Tuple<a, c, d, e, f>, b>.NewError(error2.item);
      }
      var value2 = ((Result<c, b>.Ok)c2).item;

      var error3 = c3 as Result<d, b>.Error;
      if (error3 != null) {
        return Result<global::System.Tuple<a, c, d, e, f>, b>.NewError(error3.item);
      }
      var value3 = ((Result<d, b>.Ok)c3).item;

      var error4 = c4 as Result<e, b>.Error;
      if (error4 != null) {
        return Result<global::System.Tuple<a, c, d, e, f>, b>.NewError(error4.item);
      }
      var value4 = ((Result<e, b>.Ok)c4).item;

      var error5 = c5 as Result<f, b>.Error;
      if (error5 != null) {
        return Result<global::System.Tuple<a, c, d, e, f>, b>.NewError(error5.item);
      }
      var value5 = ((Result<f, b>.Ok)c5).item;

      // This is reached only when all five inputs are Ok. The tuple keeps the argument order, so
      // Item1 comes from c1 and Item5 from c5.
      return Result<global::System.Tuple<a, c, d, e, f>, b>.NewOk(
        global::System.Tuple.Create(value1, value2, value3, value4, value5));
    }

    /// <summary>
    ///   Takes 6 results (and error types are equal) and return result with all results.
    /// </summary>
    public static Result<global::System.Tuple<a, c, d, e, f, g>, b> tuple6<a, b, c, d, e, f, g>(Result<a, b> c1, Result<c, b> c2, Result<d, b> c3, Result<e, b> c4, Result<f, b> c5, Result<g, b> c6) {
      // tuple6 follows the same short-circuit order as tuple5, with one more check for c6.
      var error1 = c1 as Result<a, b>.Error;
      if (error1 != null) {
        return Result<global::System.Tuple<a, c, d, e, f, g>, b>.NewError(error1.item);
      }
      var value1 = ((Result<a, b>.Ok)c1).item;

      var error2 = c2 as Result<c, b>.Error;
      if (error2 != null) {
        return Result<global::System.Tuple<a, c, d, e, f, g>, b>.NewError(error2.item);
      }
      var value2 = ((Result<c, b>.Ok)c2).item;

      var error3 = c3 as Result<d, b>.Error;
      if (error3 != null) {
        return Result<global::System.Tuple<a, c, d, e, f, g>, b>.NewError(error3.item);
      }
      var value3 = ((Result<d, b>.Ok)c3).item;

      var error4 = c4 as Result<e, b>.Error;
      if (error4 != null) {
        return Result<global::System.Tuple<a, c, d, e, f, g>, b>.NewError(error4.item);
      }
      var value4 = ((Result<e, b>.Ok)c4).item;

      var error5 = c5 as Result<f, b>.Error;
      if (error5 != null) {
        return Result<global::System.Tuple<a, c, d, e, f, g>, b>.NewError(error5.item);
      }
      var value5 = ((Result<f, b>.Ok)c5).item;

      var error6 = c6 as Result<g, b>.Error;
      if (error6 != null) {
        return Result<global::System.Tuple<a, c, d, e, f, g>, b>.NewError(error6.item);
      }
      var value6 = ((Result<g, b>.Ok)c6).item;

      // This is reached only when all six are Ok. The values go into a six-element tuple in
      // argument order.
      return Result<global::System.Tuple<a, c, d, e, f, g>, b>.NewOk(
        global::System.Tuple.Create(value1, value2, value3, value4, value5, value6));
    }
  }
}
