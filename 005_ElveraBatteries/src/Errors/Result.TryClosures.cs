/*
 * Wraps Result-producing functions as function objects. TryWithClosure runs f and turns any
 * exception thrown during that call into a Result through its handler. TryFinallyClosure keeps an
 * f together with a Unit-to-Unit handler.
 */
namespace Elvera.Batteries.Errors
{
    using System;
    using Microsoft.FSharp.Core;

    public static partial class Result
    {
        /// <summary>
        /// Invoke returns f's Result when f completes normally. Otherwise it returns the handler's
        /// Result for the caught exception.
        /// </summary>
        [Serializable]
        internal sealed class TryWithClosure<TIn, TOk, TError> : FSharpFunc<TIn, Result<TOk, TError>>
        {
            // Fields
            public FSharpFunc<TIn, Result<TOk, TError>> f;
            /// <summary>
            /// Called only when f throws. Its Result becomes the closure's return value.
            /// </summary>
            public FSharpFunc<Exception, Result<TOk, TError>> handler;

            // Methods
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal TryWithClosure(FSharpFunc<TIn, Result<TOk, TError>> f, FSharpFunc<Exception, Result<TOk, TError>> handler)
            {
                this.f = f;
                this.handler = handler;
            }

            public override Result<TOk, TError> Invoke(TIn x)
            {
                Result<TOk, TError> result;
                try
                {
                    result = this.f.Invoke(x);
                }
                catch (Exception exn_)
                {
                    Exception exn = exn_;
                    // A RuntimeWrappedException carries a thrown object that does not derive from
                    // Exception. The inner object is unwrapped so that the handler sees it rather
                    // than the wrapper.
                    if (exn is System.Runtime.CompilerServices.RuntimeWrappedException)
                    {
                        object WrappedException = ((System.Runtime.CompilerServices.RuntimeWrappedException) exn_).WrappedException;
                        exn = (Exception) WrappedException;
                    }
                    // Exceptions thrown by the handler itself are not caught here and propagate to
                    // the caller.
                    result = this.handler.Invoke(exn);
                }
                return result;
            }
        }

        [Serializable]
        internal sealed partial class TryFinallyClosure<TIn, TOk, TError> : FSharpFunc<TIn, Result<TOk, TError>>
        {
            // Fields
            public FSharpFunc<TIn, Result<TOk, TError>> f;
            /// <summary>
            /// Takes and returns Unit, so it can only run for its side effects and cannot change
            /// the Result.
            /// </summary>
            public FSharpFunc<Unit, Unit> handler;
        }
    }
}
