/*
 * Combines three, four or five Result values that share one error type into a single tuple and
 * passes it to a continuation. Each Bind overload works the same way, differing only in arity. It
 * builds a curried tuple constructor and feeds it each Ok value in order, carrying the partly
 * applied function inside a Result at every step. The first Error in left-to-right order stops the
 * chain and is returned retyped, and f runs only when every element is Ok.
 */
namespace Elvera.Batteries.Errors
{
    using System;
    using Microsoft.FSharp.Core;

    public static partial class Result
    {
        public partial class ResultBuilder
        {
            /// <summary>
            /// Three-element overload; c must be non-null, since all three items are read before
            /// any test. A null element is not matched as Error, so it falls to the Ok cast and
            /// throws when its item is read.
            /// </summary>
            public Result<TResult, TError> Bind<T1, TError, T2, T3, TResult>(
                Tuple<Result<T1, TError>, Result<T2, TError>, Result<T3, TError>> c,
                FSharpFunc<Tuple<T1, T2, T3>, Result<TResult, TError>> f)
            {
                var first = c.Item1;
                var second = c.Item2;
                var third = c.Item3;
                // Curried so that each step can apply exactly one value. For Ok 1, Ok "a", Ok
                // true, invoking with 1 yields a function awaiting T2, then "a" yields one
                // awaiting T3, and true finally yields Tuple(1, "a", true).
                var makeTuple = FSharpFunc<T1, FSharpFunc<T2, FSharpFunc<T3, Tuple<T1, T2, T3>>>>.FromConverter(
                    x1 => FSharpFunc<T2, FSharpFunc<T3, Tuple<T1, T2, T3>>>.FromConverter(
                        x2 => FSharpFunc<T3, Tuple<T1, T2, T3>>.FromConverter(
                            x3 => Tuple.Create(x1, x2, x3))));

                // An Error here keeps its payload but must be rebuilt, because the Ok type changes
                // from T1 to the partly applied function type. On Ok, the cast succeeds because
                // Error is the only other case and has been excluded.
                var withFirst = first is Result<T1, TError>.Error error1
                    ? Result<FSharpFunc<T2, FSharpFunc<T3, Tuple<T1, T2, T3>>>, TError>.NewError(error1.item)
                    : Result<FSharpFunc<T2, FSharpFunc<T3, Tuple<T1, T2, T3>>>, TError>.NewOk(makeTuple.Invoke(((Result<T1, TError>.Ok)first).item));

                // The earlier step's error is tested before second, so the leftmost failure wins.
                // For example, first Error "a" with second Error "b" gives Error "a", and second
                // is then never examined.
                var withSecond = withFirst is Result<FSharpFunc<T2, FSharpFunc<T3, Tuple<T1, T2, T3>>>, TError>.Error error2
                    ? Result<FSharpFunc<T3, Tuple<T1, T2, T3>>, TError>.NewError(error2.item)
                    : second is Result<T2, TError>.Error error3
                        ? Result<FSharpFunc<T3, Tuple<T1, T2, T3>>, TError>.NewError(error3.item)
                        : Result<FSharpFunc<T3, Tuple<T1, T2, T3>>, TError>.NewOk(
                            ((Result<FSharpFunc<T2, FSharpFunc<T3, Tuple<T1, T2, T3>>>, TError>.Ok)withFirst).item.Invoke(((Result<T2, TError>.Ok)second).item));

                // Last step of the chain: applying the third Ok value completes the tuple, or the
                // earliest error found so far is carried on.
                var tupled = withSecond is Result<FSharpFunc<T3, Tuple<T1, T2, T3>>, TError>.Error error4
                    ? Result<Tuple<T1, T2, T3>, TError>.NewError(error4.item)
                    : third is Result<T3, TError>.Error error5
                        ? Result<Tuple<T1, T2, T3>, TError>.NewError(error5.item)
                        : Result<Tuple<T1, T2, T3>, TError>.NewOk(
                            ((Result<FSharpFunc<T3, Tuple<T1, T2, T3>>, TError>.Ok)withSecond).item.Invoke(((Result<T3, TError>.Ok)third).item));

                // f is called only with a complete tuple, and its own Result, whether Ok or Error,
                // is returned unchanged. Any earlier error is rewrapped under TResult without
                // calling f.
                return tupled is Result<Tuple<T1, T2, T3>, TError>.Error error6
                    ? Result<TResult, TError>.NewError(error6.item)
                    : f.Invoke(((Result<Tuple<T1, T2, T3>, TError>.Ok)tupled).item);
            }

            /// <summary>
            /// Four-element overload with one more application step than the three-element one.
            /// Errors are still checked in item order, first through fourth.
            /// </summary>
            public Result<TResult, TError> Bind<T1, TError, T2, T3, T4, TResult>(
                Tuple<Result<T1, TError>, Result<T2, TError>, Result<T3, TError>, Result<T4, TError>> c,
                FSharpFunc<Tuple<T1, T2, T3, T4>, Result<TResult, TError>> f)
            {
                var first = c.Item1;
                var second = c.Item2;
                var third = c.Item3;
                var fourth = c.Item4;
                // Four nested converters, one per element, each capturing the values applied
                // before it so that the innermost can build the tuple.
                var makeTuple = FSharpFunc<T1, FSharpFunc<T2, FSharpFunc<T3, FSharpFunc<T4, Tuple<T1, T2, T3, T4>>>>>.FromConverter(
                    x1 => FSharpFunc<T2, FSharpFunc<T3, FSharpFunc<T4, Tuple<T1, T2, T3, T4>>>>.FromConverter(
                        x2 => FSharpFunc<T3, FSharpFunc<T4, Tuple<T1, T2, T3, T4>>>.FromConverter(
                            x3 => FSharpFunc<T4, Tuple<T1, T2, T3, T4>>.FromConverter(
                                x4 => Tuple.Create(x1, x2, x3, x4)))));

                // Same retyping as in the other overloads: an Error payload moves unchanged into a
                // Result whose Ok side is the remaining three-argument function.
                var withFirst = first is Result<T1, TError>.Error error1
                    ? Result<FSharpFunc<T2, FSharpFunc<T3, FSharpFunc<T4, Tuple<T1, T2, T3, T4>>>>, TError>.NewError(error1.item)
                    : Result<FSharpFunc<T2, FSharpFunc<T3, FSharpFunc<T4, Tuple<T1, T2, T3, T4>>>>, TError>.NewOk(makeTuple.Invoke(((Result<T1, TError>.Ok)first).item));

                // Checking withFirst before second means an error in the first item is never
                // replaced by one from the second.
                var withSecond = withFirst is Result<FSharpFunc<T2, FSharpFunc<T3, FSharpFunc<T4, Tuple<T1, T2, T3, T4>>>>, TError>.Error error2
                    ? Result<FSharpFunc<T3, FSharpFunc<T4, Tuple<T1, T2, T3, T4>>>, TError>.NewError(error2.item)
                    : second is Result<T2, TError>.Error error3
                        ? Result<FSharpFunc<T3, FSharpFunc<T4, Tuple<T1, T2, T3, T4>>>, TError>.NewError(error3.item)
                        : Result<FSharpFunc<T3, FSharpFunc<T4, Tuple<T1, T2, T3, T4>>>, TError>.NewOk(
                            ((Result<FSharpFunc<T2, FSharpFunc<T3, FSharpFunc<T4, Tuple<T1, T2, T3, T4>>>>, TError>.Ok)withFirst).item.Invoke(((Result<T2, TError>.Ok)second).item));

                // By this point both earlier items were Ok, so only third can introduce a new
                // error.
                var withThird = withSecond is Result<FSharpFunc<T3, FSharpFunc<T4, Tuple<T1, T2, T3, T4>>>, TError>.Error error4
                    ? Result<FSharpFunc<T4, Tuple<T1, T2, T3, T4>>, TError>.NewError(error4.item)
                    : third is Result<T3, TError>.Error error5
                        ? Result<FSharpFunc<T4, Tuple<T1, T2, T3, T4>>, TError>.NewError(error5.item)
                        : Result<FSharpFunc<T4, Tuple<T1, T2, T3, T4>>, TError>.NewOk(
                            ((Result<FSharpFunc<T3, FSharpFunc<T4, Tuple<T1, T2, T3, T4>>>, TError>.Ok)withSecond).item.Invoke(((Result<T3, TError>.Ok)third).item));

                // Applying the fourth value closes the curried chain and produces the full
                // four-tuple.
                var tupled = withThird is Result<FSharpFunc<T4, Tuple<T1, T2, T3, T4>>, TError>.Error error6
                    ? Result<Tuple<T1, T2, T3, T4>, TError>.NewError(error6.item)
                    : fourth is Result<T4, TError>.Error error7
                        ? Result<Tuple<T1, T2, T3, T4>, TError>.NewError(error7.item)
                        : Result<Tuple<T1, T2, T3, T4>, TError>.NewOk(
                            ((Result<FSharpFunc<T4, Tuple<T1, T2, T3, T4>>, TError>.Ok)withThird).item.Invoke(((Result<T4, TError>.Ok)fourth).item));

                // Reached with Ok only when all four items were Ok, and only then is f invoked.
                return tupled is Result<Tuple<T1, T2, T3, T4>, TError>.Error error8
                    ? Result<TResult, TError>.NewError(error8.item)
                    : f.Invoke(((Result<Tuple<T1, T2, T3, T4>, TError>.Ok)tupled).item);
            }

            /// <summary>
            /// Five-element overload that repeats the same chain, now with four intermediate
            /// partial-function stages before the tuple is complete.
            /// </summary>
            public Result<TResult, TError> Bind<T1, TError, T2, T3, T4, T5, TResult>(
                Tuple<Result<T1, TError>, Result<T2, TError>, Result<T3, TError>, Result<T4, TError>, Result<T5, TError>> c,
                FSharpFunc<Tuple<T1, T2, T3, T4, T5>, Result<TResult, TError>> f)
            {
                var first = c.Item1;
                var second = c.Item2;
                var third = c.Item3;
                var fourth = c.Item4;
                var fifth = c.Item5;
                // Five levels of currying; after k of the five values are applied, a function over
                // the remaining 5 - k element types is left.
                var makeTuple = FSharpFunc<T1, FSharpFunc<T2, FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>>>>>.FromConverter(
                    x1 => FSharpFunc<T2, FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>>>>.FromConverter(
                        x2 => FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>>>.FromConverter(
                            x3 => FSharpFunc<T4, FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>>.FromConverter(
                                x4 => FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>.FromConverter(
                                    x5 => Tuple.Create(x1, x2, x3, x4, x5))))));

                // The Error branch produces nothing callable. Every later step therefore only
                // forwards this error and never touches the later items' values.
                var withFirst = first is Result<T1, TError>.Error error1
                    ? Result<FSharpFunc<T2, FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>>>>, TError>.NewError(error1.item)
                    : Result<FSharpFunc<T2, FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>>>>, TError>.NewOk(makeTuple.Invoke(((Result<T1, TError>.Ok)first).item));

                // For second Ok "x" after first Ok, the function awaiting T2 is applied to "x",
                // leaving one that awaits T3, T4 and T5.
                var withSecond = withFirst is Result<FSharpFunc<T2, FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>>>>, TError>.Error error2
                    ? Result<FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>>>, TError>.NewError(error2.item)
                    : second is Result<T2, TError>.Error error3
                        ? Result<FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>>>, TError>.NewError(error3.item)
                        : Result<FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>>>, TError>.NewOk(
                            ((Result<FSharpFunc<T2, FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>>>>, TError>.Ok)withFirst).item.Invoke(((Result<T2, TError>.Ok)second).item));

                // The third item is inspected only if both earlier steps succeeded, which keeps
                // the error order left to right.
                var withThird = withSecond is Result<FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>>>, TError>.Error error4
                    ? Result<FSharpFunc<T4, FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>>, TError>.NewError(error4.item)
                    : third is Result<T3, TError>.Error error5
                        ? Result<FSharpFunc<T4, FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>>, TError>.NewError(error5.item)
                        : Result<FSharpFunc<T4, FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>>, TError>.NewOk(
                            ((Result<FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>>>, TError>.Ok)withSecond).item.Invoke(((Result<T3, TError>.Ok)third).item));

                // The fourth application leaves a function that awaits only the T5 value.
                var withFourth = withThird is Result<FSharpFunc<T4, FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>>, TError>.Error error6
                    ? Result<FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>, TError>.NewError(error6.item)
                    : fourth is Result<T4, TError>.Error error7
                        ? Result<FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>, TError>.NewError(error7.item)
                        : Result<FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>, TError>.NewOk(
                            ((Result<FSharpFunc<T4, FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>>, TError>.Ok)withThird).item.Invoke(((Result<T4, TError>.Ok)fourth).item));

                // fifth is the last item tested, so its error surfaces only when items one to four
                // were all Ok.
                var tupled = withFourth is Result<FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>, TError>.Error error8
                    ? Result<Tuple<T1, T2, T3, T4, T5>, TError>.NewError(error8.item)
                    : fifth is Result<T5, TError>.Error error9
                        ? Result<Tuple<T1, T2, T3, T4, T5>, TError>.NewError(error9.item)
                        : Result<Tuple<T1, T2, T3, T4, T5>, TError>.NewOk(
                            ((Result<FSharpFunc<T5, Tuple<T1, T2, T3, T4, T5>>, TError>.Ok)withFourth).item.Invoke(((Result<T5, TError>.Ok)fifth).item));

                // The error case rewraps the payload as Result of TResult. Otherwise f receives
                // the five-tuple and decides the final outcome itself.
                return tupled is Result<Tuple<T1, T2, T3, T4, T5>, TError>.Error error10
                    ? Result<TResult, TError>.NewError(error10.item)
                    : f.Invoke(((Result<Tuple<T1, T2, T3, T4, T5>, TError>.Ok)tupled).item);
            }
        }
    }
}
