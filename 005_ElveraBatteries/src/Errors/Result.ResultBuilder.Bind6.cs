/*
 * Combines six already computed Result values into one. If every input is Ok, their values are
 * packed into a six-element tuple and handed to a continuation, and that continuation's Result
 * becomes the answer. Otherwise the first Error in argument order is returned and the continuation
 * never runs. The work is a chain of partial applications: a curried tuple builder is seeded with
 * the first value and then fed each further value in turn, each step yielding a Result holding the
 * still-pending function. Each step passes an earlier Error through before it looks at its own
 * input, which is why the leftmost error wins.
 */
using System;
using Microsoft.FSharp.Core;

namespace Elvera.Batteries.Errors
{
    public static partial class Result
    {
        public partial class ResultBuilder
        {
            /// <summary>
            /// The six inputs arrive already evaluated, so a failure cannot stop later ones from
            /// being computed; their outcomes are simply ignored once an earlier one failed. f is
            /// invoked at most once, and only when all six are Ok.
            /// </summary>
            public Result<TResult, TError> Bind<T1, TError, T2, T3, T4, T5, T6, TResult>(Tuple<Result<T1, TError>, Result<T2, TError>, Result<T3, TError>, Result<T4, TError>, Result<T5, TError>, Result<T6, TError>> c, FSharpFunc<Tuple<T1, T2, T3, T4, T5, T6>, Result<TResult, TError>> f)
            {
                var first = c.Item1;
                var second = c.Item2;
                var third = c.Item3;
                var fourth = c.Item4;
                var fifth = c.Item5;
                var sixth = c.Item6;
                // Seeds the chain. An Error in the first input is rewrapped as an Error of the
                // function type. Otherwise BindMakeTuple6's Invoke takes the first value and, by
                // its declared type, returns a function still awaiting T2 through T6.
                var withFirst = (first is Result<T1, TError>.Error) ? Result<FSharpFunc<T2, FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>>>>, TError>.NewError(((Result<T1, TError>.Error)first).item) : Result<FSharpFunc<T2, FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>>>>, TError>.NewOk(new BindMakeTuple6<T1, T2, T3, T4, T5, T6>().Invoke(((Result<T1, TError>.Ok)first).item));
                // The order of the tests matters: withFirst is checked before second, so when both
                // are Error the first one's error is kept. Only when both are Ok is the pending
                // function applied to the second value, leaving one that awaits T3 through T6.
                var withSecond = (withFirst is Result<FSharpFunc<T2, FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>>>>, TError>.Error) ? Result<FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>>>, TError>.NewError(((Result<FSharpFunc<T2, FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>>>>, TError>.Error)withFirst).item) : (second is Result<T2, TError>.Error) ? Result<FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>>>, TError>.NewError(((Result<T2, TError>.Error)second).item) : Result<FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>>>, TError>.NewOk(((Result<FSharpFunc<T2, FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>>>>, TError>.Ok)withFirst).item.Invoke(((Result<T2, TError>.Ok)second).item));
                // Same pattern one level down. Example: first and second Ok, third Error e3, fifth
                // Error e5 gives withThird = Error e3, and the next steps carry e3 forward without
                // examining the fourth to sixth inputs.
                var withThird = (withSecond is Result<FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>>>, TError>.Error) ? Result<FSharpFunc<T4, FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>>, TError>.NewError(((Result<FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>>>, TError>.Error)withSecond).item) : (third is Result<T3, TError>.Error) ? Result<FSharpFunc<T4, FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>>, TError>.NewError(((Result<T3, TError>.Error)third).item) : Result<FSharpFunc<T4, FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>>, TError>.NewOk(((Result<FSharpFunc<T3, FSharpFunc<T4, FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>>>, TError>.Ok)withSecond).item.Invoke(((Result<T3, TError>.Ok)third).item));
                var withFourth = (withThird is Result<FSharpFunc<T4, FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>>, TError>.Error) ? Result<FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>, TError>.NewError(((Result<FSharpFunc<T4, FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>>, TError>.Error)withThird).item) : (fourth is Result<T4, TError>.Error) ? Result<FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>, TError>.NewError(((Result<T4, TError>.Error)fourth).item) : Result<FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>, TError>.NewOk(((Result<FSharpFunc<T4, FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>>, TError>.Ok)withThird).item.Invoke(((Result<T4, TError>.Ok)fourth).item));
                var withFifth = (withFourth is Result<FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>, TError>.Error) ? Result<FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>, TError>.NewError(((Result<FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>, TError>.Error)withFourth).item) : (fifth is Result<T5, TError>.Error) ? Result<FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>, TError>.NewError(((Result<T5, TError>.Error)fifth).item) : Result<FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>, TError>.NewOk(((Result<FSharpFunc<T5, FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>>, TError>.Ok)withFourth).item.Invoke(((Result<T5, TError>.Ok)fifth).item));
                // The last application completes the tuple. With Ok values 1, 2, 3, 4, 5, 6 this
                // yields Ok of Tuple(1, 2, 3, 4, 5, 6).
                var allValues = (withFifth is Result<FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>, TError>.Error) ? Result<Tuple<T1, T2, T3, T4, T5, T6>, TError>.NewError(((Result<FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>, TError>.Error)withFifth).item) : (sixth is Result<T6, TError>.Error) ? Result<Tuple<T1, T2, T3, T4, T5, T6>, TError>.NewError(((Result<T6, TError>.Error)sixth).item) : Result<Tuple<T1, T2, T3, T4, T5, T6>, TError>.NewOk(((Result<FSharpFunc<T6, Tuple<T1, T2, T3, T4, T5, T6>>, TError>.Ok)withFifth).item.Invoke(((Result<T6, TError>.Ok)sixth).item));
                // An Error only needs its result type changed to TResult, because the error
                // payload type stays the same. On Ok, f's Result is returned unchanged, so an
                // Error produced by f also comes out here.
                return (allValues is Result<Tuple<T1, T2, T3, T4, T5, T6>, TError>.Error) ? Result<TResult, TError>.NewError(((Result<Tuple<T1, T2, T3, T4, T5, T6>, TError>.Error)allValues).item) : f.Invoke(((Result<Tuple<T1, T2, T3, T4, T5, T6>, TError>.Ok)allValues).item);
            }
        }
    }
}
