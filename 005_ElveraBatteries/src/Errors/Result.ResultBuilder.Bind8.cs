/*
 * Combines eight Result values that share the error type b into one Result and passes their
 * success values to a continuation. Bind checks the results in order from Item1 to Rest.Item1,
 * feeding each Ok value into a curried tuple-building function one argument at a time. Each stage
 * therefore holds either a partly applied function or the first error met. The first Error in that
 * order stops every later check and is returned as Result<j, b> without calling m. Only when all
 * eight are Ok does m receive the finished tuple, and its own Result is returned unchanged.
 */
namespace Elvera.Batteries.Errors
{
    using System;
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Control;
    using Microsoft.FSharp.Core;

    public static partial class Result
    {
        public partial class ResultBuilder
        {
            // Methods
            public Result<j, b> Bind<a, b, c, d, e, f, g, h, i, j>(Tuple<Result<a, b>, Result<c, b>, Result<d, b>, Result<e, b>, Result<f, b>, Result<g, b>, Result<h, b>, Tuple<Result<i, b>>> k, FSharpFunc<Tuple<a, c, d, e, f, g, h, Tuple<i>>, Result<j, b>> m)
            {
                // Holds the outcome of all eight stages, either the complete tuple or the first
                // error. It is set once the last stage finishes and then decides whether m runs.
                Result<Tuple<a, c, d, e, f, g, h, Tuple<i>>, b> result;
                Result<a, b> result2 = k.Item1;
                Result<c, b> result3 = k.Item2;
                Result<d, b> result4 = k.Item3;
                Result<e, b> result5 = k.Item4;
                Result<f, b> result6 = k.Item5;
                Result<g, b> result7 = k.Item6;
                Result<h, b> result8 = k.Item7;
                // A Tuple with eight elements keeps its eighth element in Rest, a one-element
                // tuple, so the last input Result is read from k.Rest.Item1 rather than from an
                // Item8.
                Result<i, b> result9 = k.Rest.Item1;
                // The accumulator that is threaded through the stages. Its declared curried type
                // takes a, then c, d, e, f, g, h and i one at a time, and each Invoke returns the
                // next function. Only the eighth application yields the tuple.
                FSharpFunc<a, FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>>>> tupledArg = new Result.BindMakeTuple8<a, c, d, e, f, g, h, i>();
                Result<a, b>.Error error;
                Result<a, b>.Ok ok;
                a item;
                Result<FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>>>, b> result17;
                // Stage one: an Error from Item1 is rewrapped with the function-typed result type
                // so the next stage can test it the same way. The error value itself is passed
                // through untouched.
                if (result2 is Result<a, b>.Error)
                {
                    error = (Result<a, b>.Error) result2;
                    result17 = Result<FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>>>, b>.NewError(error.item);
                }
                else
                {
                    ok = (Result<a, b>.Ok) result2;
                    item = ok.item;
                    // Applying the first Ok value gives a function that still waits for the c
                    // through i values. No input after Item1 has been looked at yet.
                    result17 = Result<FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>>>, b>.NewOk(tupledArg.Invoke(item));
                }
                // Carries stage one's outcome into stage two. Every later stage repeats this
                // hand-off, with one fewer pending argument in the type.
                Result<FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>>>, b> result18 = result17;
                // Shared by all later stages. Once any stage fails, each following stage copies
                // the same error into its own result type through this variable.
                b error2;
                Result<FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>>>, b>.Ok ok2;
                Result<c, b>.Ok ok3;
                c item2;
                FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>>> tupledArg2;
                Result<FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>>, b> result19;
                // The accumulator is checked before result3, so an earlier error always wins. For
                // example, if Item1 is Error "x" and Item2 is Error "y", the outcome is "x" and
                // result3 is never inspected.
                if (result18 is Result<FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>>>, b>.Error)
                {
                    error2 = ((Result<FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>>>, b>.Error) result18).item;
                    result19 = Result<FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>>, b>.NewError(error2);
                }
                else
                {
                    ok2 = (Result<FSharpFunc<c, FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>>>, b>.Ok) result18;
                    // The accumulator is Ok here, so result3 alone decides: its error ends the
                    // chain, or its value is applied next.
                    if (result3 is Result<c, b>.Error)
                    {
                        error2 = ((Result<c, b>.Error) result3).item;
                        result19 = Result<FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>>, b>.NewError(error2);
                    }
                    else
                    {
                        ok3 = (Result<c, b>.Ok) result3;
                        item2 = ok3.item;
                        // Takes the partly applied function out of the Ok case so that the c value
                        // can be supplied to it.
                        tupledArg2 = ok2.item;
                        // The returned function now waits for d through i. Two of the eight
                        // arguments are bound.
                        result19 = Result<FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>>, b>.NewOk(tupledArg2.Invoke(item2));
                    }
                }
                Result<FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>>, b> result20 = result19;
                Result<FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>>, b>.Ok ok4;
                Result<d, b>.Ok ok5;
                d item3;
                FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>> tupledArg3;
                Result<FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>, b> result21;
                // Stage three: this has the same shape as stage two, applied to result4 and the d
                // value.
                if (result20 is Result<FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>>, b>.Error)
                {
                    error2 = ((Result<FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>>, b>.Error) result20).item;
                    result21 = Result<FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>, b>.NewError(error2);
                }
                else
                {
                    ok4 = (Result<FSharpFunc<d, FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>>, b>.Ok) result20;
                    // This input is reached only if Item1 and Item2 were both Ok.
                    if (result4 is Result<d, b>.Error)
                    {
                        error2 = ((Result<d, b>.Error) result4).item;
                        result21 = Result<FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>, b>.NewError(error2);
                    }
                    else
                    {
                        ok5 = (Result<d, b>.Ok) result4;
                        item3 = ok5.item;
                        tupledArg3 = ok4.item;
                        result21 = Result<FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>, b>.NewOk(tupledArg3.Invoke(item3));
                    }
                }
                Result<FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>, b> result22 = result21;
                Result<FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>, b>.Ok ok6;
                Result<e, b>.Ok ok7;
                e item4;
                FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>> tupledArg4;
                Result<FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>, b> result23;
                // Stage four. For example, if Items 1 to 3 are Ok and Item4 is Error "e4", this
                // stage produces Error "e4". Stages five to eight then only copy "e4" forward
                // without examining result6 to result9.
                if (result22 is Result<FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>, b>.Error)
                {
                    error2 = ((Result<FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>, b>.Error) result22).item;
                    result23 = Result<FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>, b>.NewError(error2);
                }
                else
                {
                    ok6 = (Result<FSharpFunc<e, FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>>, b>.Ok) result22;
                    // If result5 fails here, its error replaces the function that the accumulator
                    // was holding.
                    if (result5 is Result<e, b>.Error)
                    {
                        error2 = ((Result<e, b>.Error) result5).item;
                        result23 = Result<FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>, b>.NewError(error2);
                    }
                    else
                    {
                        ok7 = (Result<e, b>.Ok) result5;
                        item4 = ok7.item;
                        tupledArg4 = ok6.item;
                        result23 = Result<FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>, b>.NewOk(tupledArg4.Invoke(item4));
                    }
                }
                Result<FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>, b> result24 = result23;
                Result<FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>, b>.Ok ok8;
                Result<f, b>.Ok ok9;
                f item5;
                FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>> tupledArg5;
                Result<FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>, b> result25;
                // Stage five: the accumulator is checked before the f value from result6 is
                // applied.
                if (result24 is Result<FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>, b>.Error)
                {
                    error2 = ((Result<FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>, b>.Error) result24).item;
                    result25 = Result<FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>, b>.NewError(error2);
                }
                else
                {
                    ok8 = (Result<FSharpFunc<f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>>, b>.Ok) result24;
                    if (result6 is Result<f, b>.Error)
                    {
                        error2 = ((Result<f, b>.Error) result6).item;
                        result25 = Result<FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>, b>.NewError(error2);
                    }
                    else
                    {
                        ok9 = (Result<f, b>.Ok) result6;
                        item5 = ok9.item;
                        tupledArg5 = ok8.item;
                        result25 = Result<FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>, b>.NewOk(tupledArg5.Invoke(item5));
                    }
                }
                Result<FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>, b> result26 = result25;
                Result<FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>, b>.Ok ok10;
                Result<g, b>.Ok ok11;
                g item6;
                FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>> tupledArg6;
                Result<FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>, b> result27;
                // Stage six applies the g value from result7. After this stage only h and i remain
                // unbound.
                if (result26 is Result<FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>, b>.Error)
                {
                    error2 = ((Result<FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>, b>.Error) result26).item;
                    result27 = Result<FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>, b>.NewError(error2);
                }
                else
                {
                    ok10 = (Result<FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>>, b>.Ok) result26;
                    if (result7 is Result<g, b>.Error)
                    {
                        error2 = ((Result<g, b>.Error) result7).item;
                        result27 = Result<FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>, b>.NewError(error2);
                    }
                    else
                    {
                        ok11 = (Result<g, b>.Ok) result7;
                        item6 = ok11.item;
                        tupledArg6 = ok10.item;
                        result27 = Result<FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>, b>.NewOk(tupledArg6.Invoke(item6));
                    }
                }
                Result<FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>, b> result28 = result27;
                Result<FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>, b>.Ok ok12;
                Result<h, b>.Ok ok13;
                h item7;
                FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>> tupledArg7;
                Result<FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>, b> result29;
                // Stage seven applies the h value from result8, leaving a function of i alone.
                if (result28 is Result<FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>, b>.Error)
                {
                    error2 = ((Result<FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>, b>.Error) result28).item;
                    result29 = Result<FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>, b>.NewError(error2);
                }
                else
                {
                    ok12 = (Result<FSharpFunc<h, FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>>, b>.Ok) result28;
                    // Reached only when the first six inputs were all Ok.
                    if (result8 is Result<h, b>.Error)
                    {
                        error2 = ((Result<h, b>.Error) result8).item;
                        result29 = Result<FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>, b>.NewError(error2);
                    }
                    else
                    {
                        ok13 = (Result<h, b>.Ok) result8;
                        item7 = ok13.item;
                        tupledArg7 = ok12.item;
                        result29 = Result<FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>, b>.NewOk(tupledArg7.Invoke(item7));
                    }
                }
                Result<FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>, b> result30 = result29;
                Result<FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>, b>.Ok ok14;
                Result<i, b>.Ok ok15;
                i item8;
                FSharpFunc<i, Tuple<a, c, d, e, f, g, h, Tuple<i>>> fsFunc;
                Result<Tuple<a, c, d, e, f, g, h, Tuple<i>>, b> result31;
                // Final stage: applying the i value completes the tuple instead of producing
                // another function.
                if (result30 is Result<FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>, b>.Error)
                {
                    error2 = ((Result<FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>, b>.Error) result30).item;
                    result31 = Result<Tuple<a, c, d, e, f, g, h, Tuple<i>>, b>.NewError(error2);
                }
                else
                {
                    ok14 = (Result<FSharpFunc<i, Tuple<a, c, d, e, f, g, h,
        Tuple<i>>>, b>.Ok) result30;
                    // result9 is the Result taken from Rest.Item1, the eighth input.
                    if (result9 is Result<i, b>.Error)
                    {
                        error2 = ((Result<i, b>.Error) result9).item;
                        result31 = Result<Tuple<a, c, d, e, f, g, h, Tuple<i>>, b>.NewError(error2);
                    }
                    else
                    {
                        ok15 = (Result<i, b>.Ok) result9;
                        item8 = ok15.item;
                        fsFunc = ok14.item;
                        // With all eight inputs Ok, for example values 1 through 8, the last
                        // Invoke returns the full Tuple<a, c, d, e, f, g, h, Tuple<i>>, and it is
                        // wrapped in Ok.
                        result31 = Result<Tuple<a, c, d, e, f, g, h, Tuple<i>>, b>.NewOk(fsFunc.Invoke(item8));
                    }
                }
                result = result31;
                Result<Tuple<a, c, d, e, f, g, h, Tuple<i>>, b>.Error error3;
                // The error has to be rebuilt as Result<j, b> because the tuple-typed Error cannot
                // be returned as m's result type. In this branch m is never invoked.
                if (result is Result<Tuple<a, c, d, e, f, g, h, Tuple<i>>, b>.Error)
                {
                    error3 = (Result<Tuple<a, c, d, e, f, g, h, Tuple<i>>, b>.Error) result;
                    return Result<j, b>.NewError(error3.item);
                }
                Result<Tuple<a, c, d, e, f, g, h, Tuple<i>>, b>.Ok ok16 = (Result<Tuple<a, c, d, e, f, g, h, Tuple<i>>, b>.Ok) result;
                // m gets the tuple as one argument. Whatever Result m returns, Ok or Error,
                // becomes the return value of Bind.
                return m.Invoke(ok16.item);
            }
        }
    }
}
