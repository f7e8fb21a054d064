/*
 * Combines seven results into one result holding a seven-element tuple: c1's value is mapped to a
 * curried function, then each later result is fed in through SelectMany, one argument at a time.
 */
using System;
using Microsoft.FSharp.Core;

namespace Elvera.Batteries.Errors
{
    public static partial class Result
    {
        /// <summary>
        /// TError is the second type parameter, so explicit type arguments must follow that order.
        /// </summary>
        public static Result<Tuple<T1, T2, T3, T4, T5, T6, T7>, TError> tuple7<T1, TError, T2, T3, T4, T5, T6, T7>(Result<T1, TError> c1, Result<T2, TError> c2, Result<T3, TError> c3, Result<T4, TError> c4, Result<T5, TError> c5, Result<T6, TError> c6, Result<T7, TError> c7)
        {
            // Well, this one is a piece of work. As far as I know C#'s lacking an applicative functor on monadic values, thus this mess.
            var r7 = c1.Map<Func<T2, Func<T3, Func<T4, Func<T5, Func<T6, Func<T7, Tuple<T1, T2, T3, T4, T5, T6, T7>>>>>>>>(
                 t1 => (t2 => t3 => t4 => t5 => t6 => t7 => Tuple.Create(t1, t2, t3, t4, t5, t6, t7))
                );
            // Each step supplies one argument; lf here still takes six.
            var r6err = r7.SelectMany(c2,
                (lf, t2) => lf(t2)
            );
            var r5err = r6err.SelectMany(c3,
                (lf, t3) => lf(t3)
            );
            var r4err = r5err.SelectMany(c4,
                (lf, t4) => lf(t4)
            );
            var r3err = r4err.SelectMany(c5,
                (lf, t5) => lf(t5)
            );
            var r2err = r3err.SelectMany(c6,
                (lf, t6) => lf(t6)
            );
            // The seventh argument completes the chain, so lf returns the tuple itself.
            var r1err = r2err.SelectMany(c7,
                (lf, t7) => lf(t7)
            );

            return r1err;
        }
    }
}
