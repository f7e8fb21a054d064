/*
 * Builds Result combinators out of small FSharpFunc closure objects. Each bind-style path pairs an
 * error mapper with a continuation. The mapper keeps an Ok value under a new error type and sends
 * an Error item through a conversion closure. The continuation passes an Error through and calls
 * the caller's function only on Ok. BindWithErrorConversion returns such a pair as one function,
 * the builder's Bind and Combine apply one, and ThenWithErrorConversion and Flatten run the same
 * steps inline. ResultBuilderEx also wraps functions in try/with and try/finally, and ForLoop
 * drives an enumerator through the builder's While.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;

namespace Elvera.Batteries.Errors
{
    public static partial class Experimental
    {
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
        public static partial class Result
        {
            /// <summary>
            /// Returns a function rather than applying one: the composition runs BindErrorMapper to
            /// re-type the input's error, then BindContinuation, which calls f on the Ok value.
            /// Example: if f maps 2 to Ok 4, the returned function turns Ok 2 into Ok 4. An Error
            /// input reaches BindErrorConversion and ends in its NotSupportedException.
            /// </summary>
            public static FSharpFunc<Result<a, d>, Result<b, c>> BindWithErrorConversion<a, b, c, d>(
              FSharpFunc<a, Result<b, c>> f)
            {
                // Both closures are allocated on every call; the mapper carries no state, so only
                // the continuation captures f.
                FSharpFunc<Result<a, d>, Result<a, c>> func1 =
                  new BindErrorMapper<a, c, d>();
                FSharpFunc<Result<a, c>, Result<b, c>> func2 =
                  new BindContinuation<a, b, c, d>(f);
                // The mapper must run first because the continuation only accepts results that
                // already carry error type c.
                return new BindComposition<a, b, c, d>(func1, func2);
            }

            /// <summary>
            /// The attribute gives F# callers two separate curried argument groups. The result of e
            /// is discarded: with e as Ok 7 and f as Ok "x", the answer is f unchanged, because
            /// ConstantResult ignores the 7. C# evaluates f before the call, so it is built even
            /// when e is an Error.
            /// </summary>
            [CompilationArgumentCounts(new int[] {1, 1})]
            public static Result<d, c> ThenWithErrorConversion<a, b, c, d>(
              Result<a, b> e,
              Result<d, c> f)
            {
                FSharpFunc<a, Result<d, c>> func1 =
                  new ConstantResult<a, b, c, d>(f);
                FSharpFunc<Result<a, b>, Result<a, c>> func2 =
                  new ThenErrorMapper<a, b, c>();
                // Re-types e under f's error type before the Ok/Error test; an Error item in e is
                // handed to ThenErrorConversion, whose Invoke throws NotSupportedException.
                Result<a, c> resultAC = func2.Invoke(e);
                Result<a, c>.Error error = resultAC as Result<a, c>.Error;
                if (error != null)
                    return Result<d, c>.NewError(error.item);
                // Anything that is not an Error is cast to Ok here; a value of any other kind
                // would make this cast throw InvalidCastException.
                Result<a, c>.Ok ok = (Result<a, c>.Ok)resultAC;
                // The Ok value goes to ConstantResult, which returns the stored f without looking
                // at it.
                return func1.Invoke(ok.item);
            }

            /// <summary>
            /// Collapses a nested result. An outer Error keeps its item directly. An outer Ok has
            /// its inner result passed through FlattenErrorMapper, so Ok(Ok 5) gives Ok 5, while an
            /// inner Error is sent to FlattenErrorConversion.
            /// </summary>
            public static Result<a, c> Flatten<a, b, c>(Result<Result<a, b>, c> x)
            {
                FSharpFunc<Result<a, b>, Result<a, c>> func = new FlattenErrorMapper<a, b, c>();
                {
                    // The outer error already has error type c, so it is rebuilt with no
                    // conversion step.
                    Result<Result<a, b>, c>.Error error = x as Result<Result<a, b>, c>.Error;
                    if (error != null)
                        return Result<a, c>.NewError(error.item);
                }
                Result<Result<a, b>, c>.Ok ok = (Result<Result<a, b>, c>.Ok)x;
                return func.Invoke(ok.item);
            }

            /// <summary>
            /// Expresses a for loop as the builder's While: MoveNextClosure advances the enumerator
            /// as the loop condition, and ForBodyClosure is given the same enumerator instance
            /// together with f. The enumerator is neither created nor disposed here; the caller
            /// owns it.
            /// </summary>
            internal static Result<Unit, e> ForLoop<a, b, e>(
              ResultBuilderEx @this,
              FSharpFunc<a, Result<b, e>> f,
              IEnumerator<a> enu)
            {
                return @this.While<b, e>(new MoveNextClosure<a>(enu),
                  new ForBodyClosure<b, e, a>(f, enu));
            }

            /// <summary>
            /// Stateless conversion used by BindErrorMapper for the Error case; its Invoke throws
            /// NotSupportedException for every input and returns no value.
            /// </summary>
            [Serializable]
            internal sealed class BindErrorConversion<c, d> : FSharpFunc<d, c>
            {
                [DebuggerNonUserCode]
                internal BindErrorConversion()
                {
                }

                public override c Invoke(d x)
                {
                    throw new NotSupportedException("Dynamic invocation of op_Implicit is not supported");
                }
            }

            /// <summary>
            /// Changes only the error type parameter: an Ok item is rewrapped unchanged, while an
            /// Error item is passed to BindErrorConversion.
            /// </summary>
            [Serializable]
            internal sealed class BindErrorMapper<a, c, d> :
              FSharpFunc<Result<a, d>, Result<a, c>>
            {
                [DebuggerNonUserCode]
                internal BindErrorMapper()
                {
                }

                public override Result<a, c> Invoke(Result<a, d> x)
                {
                    // A fresh conversion closure is allocated on every Invoke, before the Ok/Error
                    // test runs.
                    FSharpFunc<d, c> func = new BindErrorConversion<c, d>();
                    {
                        Result<a, d>.Error error = x as Result<a, d>.Error;
                        if (error != null)
                        {
                            d obj = error.item;
                            return Result<a, c>.NewError(func.Invoke(obj));
                        }
                    }
                    // Ok 3 comes out as Ok 3 under the new error type; the item itself is not
                    // copied or changed here.
                    Result<a, d>.Ok ok = (Result<a, d>.Ok)x;
                    return Result<a, c>.NewOk(ok.item);
                }
            }

            /// <summary>
            /// Short-circuits: an Error is rebuilt with the same item and f is never called. Only
            /// an Ok item reaches f, whose result is returned as is. Example: Error "bad" stays
            /// Error "bad".
            /// </summary>
            [Serializable]
            internal sealed class BindContinuation<a, b, c, d> :
              FSharpFunc<Result<a, c>, Result<b, c>>
            {
                /// <summary>
                /// Set once by the constructor and invoked once for each Ok input.
                /// </summary>
                public FSharpFunc<a, Result<b, c>> f;

                [DebuggerNonUserCode]
                internal BindContinuation(FSharpFunc<a, Result<b, c>> f)
                {
                    this.f = f;
                }

                public override Result<b, c> Invoke(Result<a, c> _arg1)
                {
                    {
                        Result<a, c>.Error error = _arg1 as Result<a, c>.Error;
                        if (error != null)
                            return Result<b, c>.NewError(error.item);
                    }
                    Result<a, c>.Ok ok = (Result<a, c>.Ok)_arg1;
                    return this.f.Invoke(ok.item);
                }
            }

            /// <summary>
            /// Chains two functions: the output of func1, the error mapper, is the input of func2,
            /// the continuation.
            /// </summary>
            [Serializable]
            internal sealed class BindComposition<a, b, c, d> :
              FSharpFunc<Result<a, d>, Result<b, c>>
            {
                /// <summary>
                /// DebuggerBrowsable(Never) hides these fields from the debugger's variable
                /// windows.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public FSharpFunc<Result<a, d>, Result<a, c>> func1;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public FSharpFunc<Result<a, c>, Result<b, c>> func2;

                [DebuggerNonUserCode]
                internal BindComposition(
                  FSharpFunc<Result<a, d>, Result<a, c>> func1,
                  FSharpFunc<Result<a, c>, Result<b, c>> func2)
                {
                    this.func1 = func1;
                    this.func2 = func2;
                }

                public override Result<b, c> Invoke(Result<a, d> x)
                {
                    return this.func2.Invoke(this.func1.Invoke(x));
                }
            }

            /// <summary>
            /// Ignores its argument and returns the result captured at construction, so every
            /// Invoke gives back the same stored result whatever the Ok value was.
            /// </summary>
            [Serializable]
            internal sealed class ConstantResult<a, T1, c, d> : FSharpFunc<a, Result<d, c>>
            {
                public Result<d, c> returnee;

                [DebuggerNonUserCode]
                internal ConstantResult(Result<d, c> b)
                {
                    this.returnee = b;
                }

                /// <summary>
                /// The argument is not read; only the stored result matters.
                /// </summary>
                public override Result<d, c> Invoke(a _arg1)
                {
                    return this.returnee;
                }
            }

            /// <summary>
            /// Conversion used by ThenErrorMapper for the Error case; Invoke throws
            /// NotSupportedException for every input.
            /// </summary>
            [Serializable]
            internal sealed class ThenErrorConversion<b, c> : FSharpFunc<b, c>
            {
                [DebuggerNonUserCode]
                internal ThenErrorConversion()
                {
                }

                public override c Invoke(b x)
                {
                    throw new NotSupportedException("Dynamic invocation of op_Implicit is not supported");
                }
            }

            /// <summary>
            /// Re-types e's error for ThenWithErrorConversion: Ok items are kept, and Error items
            /// are passed to ThenErrorConversion.
            /// </summary>
            [Serializable]
            internal sealed class ThenErrorMapper<a, b, c> :
              FSharpFunc<Result<a, b>, Result<a, c>>
            {
                [DebuggerNonUserCode]
                internal ThenErrorMapper()
                {
                }

                public override Result<a, c> Invoke(Result<a, b> x)
                {
                    FSharpFunc<b, c> func = new ThenErrorConversion<b, c>();
                    {
                        Result<a, b>.Error error = x as Result<a, b>.Error;
                        if (error != null)
                        {
                            b obj = error.item;
                            return Result<a, c>.NewError(func.Invoke(obj));
                        }
                    }
                    Result<a, b>.Ok ok = (Result<a, b>.Ok)x;
                    return Result<a, c>.NewOk(ok.item);
                }
            }

            /// <summary>
            /// Conversion used by FlattenErrorMapper for an inner Error; Invoke throws
            /// NotSupportedException for every input.
            /// </summary>
            [Serializable]
            internal sealed class FlattenErrorConversion<b, c> : FSharpFunc<b, c>
            {
                [DebuggerNonUserCode]
                internal FlattenErrorConversion()
                {
                }

                public override c Invoke(b x)
                {
                    throw new NotSupportedException("Dynamic invocation of op_Implicit is not supported");
                }
            }

            /// <summary>
            /// Applied only to the inner result of an outer Ok in Flatten. An Ok inner item keeps
            /// its value under error type c.
            /// </summary>
            [Serializable]
            internal sealed class FlattenErrorMapper<a, b, c> :
              FSharpFunc<Result<a, b>, Result<a, c>>
            {
                [DebuggerNonUserCode]
                internal FlattenErrorMapper()
                {
                }

                public override Result<a, c> Invoke(Result<a, b> x)
                {
                    FSharpFunc<b, c> func = new FlattenErrorConversion<b, c>();
                    {
                        Result<a, b>.Error error = x as Result<a, b>.Error;
                        if (error != null)
                        {
                            b obj = error.item;
                            return Result<a, c>.NewError(func.Invoke(obj));
                        }
                    }
                    Result<a, b>.Ok ok = (Result<a, b>.Ok)x;
                    return Result<a, c>.NewOk(ok.item);
                }
            }

            [Serializable]
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
            public partial class ResultBuilderEx
            {
                /// <summary>
                /// Does not run f now. It returns a TryWithClosure, and exceptions are caught each
                /// time that closure is invoked, not during this call.
                /// </summary>
                public FSharpFunc<a, Result<b, e>> TryWith<a, b, e>(
                  FSharpFunc<a, Result<b, e>> f,
                  FSharpFunc<Exception, Result<b, e>> handler)
                {
                    return new TryWithClosure<a, b, e>(f, handler);
                }

                /// <summary>
                /// Returns a TryFinallyClosure; handler runs after every invocation of the returned
                /// function, whether f returns or throws.
                /// </summary>
                public FSharpFunc<a, Result<b, e>> TryFinally<a, b, e>(
                  FSharpFunc<a, Result<b, e>> f,
                  FSharpFunc<Unit, Unit> handler)
                {
                    return new TryFinallyClosure<a, b, e>(f, handler);
                }

                /// <summary>
                /// CombineFactory builds a composition from f, and InvokeFast applies it to f and
                /// then c. c's error is first re-typed by CombineErrorMapper, so an Error c reaches
                /// CombineErrorConversion and ends in NotSupportedException. f is called only when
                /// c is Ok.
                /// </summary>
                public Result<a, e> Combine<otherError, e, a>(
                  Result<Unit, otherError> c,
                  FSharpFunc<Unit, Result<a, e>> f)
                {
                    FSharpFunc<FSharpFunc<Unit, Result<a, e>>, FSharpFunc<Result<Unit, otherError>, Result<a, e>>> builder =
                      new CombineFactory<otherError, e, a>();
                    // InvokeFast supplies both curried arguments in one call. The factory is a
                    // one-argument FSharpFunc, so this amounts to builder.Invoke(f).Invoke(c).
                    return FSharpFunc<FSharpFunc<Unit, Result<a, e>>, Result<Unit, otherError>>
                      .InvokeFast<Result<a, e>>(builder, f, c);
                }

                /// <summary>
                /// Same pipeline as Combine but with a value: c as Ok 2 and f returning Ok 4 give
                /// Ok 4, after c passes through BuilderBindErrorMapper.
                /// </summary>
                public Result<b, e> Bind<a, otherError, e, b>(
                  Result<a, otherError> c,
                  FSharpFunc<a, Result<b, e>> f)
                {
                    FSharpFunc<FSharpFunc<a, Result<b, e>>, FSharpFunc<Result<a, otherError>, Result<b, e>>> builder =
                      new BuilderBindFactory<a, otherError, e, b>();
                    return FSharpFunc<FSharpFunc<a, Result<b, e>>, Result<a, otherError>>
                      .InvokeFast<Result<b, e>>(builder, f, c);
                }

                /// <summary>
                /// Re-types the error parameter inline: an Ok item carries across unchanged, and an
                /// Error item goes to ReturnFromErrorConversion, which throws
                /// NotSupportedException.
                /// </summary>
                public Result<a, T2> ReturnFrom<a, e, T2>(Result<a, e> m)
                {
                    FSharpFunc<e, T2> func = new ReturnFromErrorConversion<e, T2>();
                    {
                        Result<a, e>.Error error = m as Result<a, e>.Error;
                        if (error != null)
                        {
                            e obj = error.item;
                            return Result<a, T2>.NewError(func.Invoke(obj));
                        }
                    }
                    Result<a, e>.Ok ok = (Result<a, e>.Ok)m;
                    return Result<a, T2>.NewOk(ok.item);
                }
            }

            /// <summary>
            /// Catches an exception of any type thrown by f and replaces it with the handler's
            /// result; an exception thrown by handler itself propagates to the caller.
            /// </summary>
            [Serializable]
            internal sealed class TryWithClosure<a, b, e> : FSharpFunc<a, Result<b, e>>
            {
                public FSharpFunc<a, Result<b, e>> f;

                public FSharpFunc<Exception, Result<b, e>> handler;

                [DebuggerNonUserCode]
                internal TryWithClosure(
                  FSharpFunc<a, Result<b, e>> f,
                  FSharpFunc<Exception, Result<b, e>> handler)
                {
                    this.f = f;
                    this.handler = handler;
                }

                public override Result<b, e> Invoke(a x)
                {
                    Result<b, e> result;
                    try
                    {
                        result = this.f.Invoke(x);
                    }
                    catch (Exception ex)
                    {
                        // The exception is consumed here and is not rethrown; the caller sees only
                        // the handler's result.
                        result = this.handler.Invoke(ex);
                    }
                    return result;
                }
            }

            /// <summary>
            /// handler runs after f in every case. If f throws, that exception continues once
            /// handler returns, and an exception from handler replaces it.
            /// </summary>
            [Serializable]
            internal sealed class TryFinallyClosure<a, b, e> : FSharpFunc<a, Result<b, e>>
            {
                public FSharpFunc<a, Result<b, e>> f;

                public FSharpFunc<Unit, Unit> handler;

                [DebuggerNonUserCode]
                internal TryFinallyClosure(
                  FSharpFunc<a, Result<b, e>> f,
                  FSharpFunc<Unit, Unit> handler)
                {
                    this.f = f;
                    this.handler = handler;
                }

                public override Result<b, e> Invoke(a x)
                {
                    Result<b, e> result;
                    try
                    {
                        result = this.f.Invoke(x);
                    }
                    finally
                    {
                        // F# represents the unit value as null, so this applies handler to ().
                        this.handler.Invoke(null);
                    }
                    return result;
                }
            }

            /// <summary>
            /// Loop condition for ForLoop: each call advances the enumerator by one element and
            /// returns false once the sequence is exhausted.
            /// </summary>
            [Serializable]
            internal sealed class MoveNextClosure<a> : FSharpFunc<Unit, bool>
            {
                public IEnumerator<a> enu;

                [DebuggerNonUserCode]
                internal MoveNextClosure(IEnumerator<a> enu)
                {
                    this.enu = enu;
                }

                public override bool Invoke(Unit unitVar0)
                {
                    // The enumerator is shared with ForBodyClosure, so every call here moves the
                    // position that closure holds.
                    return enu.MoveNext();
                }
            }

            [Serializable]
            internal sealed partial class ForBodyClosure<b, e, a> :
              FSharpFunc<Unit, Result<b, e>>
            {
                /// <summary>
                /// Per-element function captured for ForLoop; it is hidden from the debugger's
                /// variable windows.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public FSharpFunc<a, Result<b, e>> f;

                /// <summary>
                /// The same enumerator instance that MoveNextClosure advances in ForLoop.
                /// </summary>
                public IEnumerator<a> enu;

                [DebuggerNonUserCode]
                internal ForBodyClosure(FSharpFunc<a, Result<b, e>> f, IEnumerator<a> enu)
                {
                    this.f = f;
                    this.enu = enu;
                }
            }

            /// <summary>
            /// Conversion used by CombineErrorMapper for an Error; Invoke throws
            /// NotSupportedException for every input.
            /// </summary>
            [Serializable]
            internal sealed class CombineErrorConversion<otherError, e> : FSharpFunc<otherError, e>
            {
                [DebuggerNonUserCode]
                internal CombineErrorConversion()
                {
                }

                public override e Invoke(otherError x)
                {
                    throw new NotSupportedException("Dynamic invocation of op_Implicit is not supported");
                }
            }

            /// <summary>
            /// Re-types a unit result's error for Combine: Ok () stays Ok (), and an Error item is
            /// passed to CombineErrorConversion.
            /// </summary>
            [Serializable]
            internal sealed class CombineErrorMapper<otherError, e> :
              FSharpFunc<Result<Unit, otherError>, Result<Unit, e>>
            {
                [DebuggerNonUserCode]
                internal CombineErrorMapper()
                {
                }

                public override Result<Unit, e> Invoke(Result<Unit, otherError> x)
                {
                    FSharpFunc<otherError, e> func = new CombineErrorConversion<otherError, e>();
                    {
                        Result<Unit, otherError>.Error error = x as Result<Unit, otherError>.Error;
                        if (error != null)
                        {
                            otherError obj = error.item;
                            return Result<Unit, e>.NewError(func.Invoke(obj));
                        }
                    }
                    Result<Unit, otherError>.Ok ok = (Result<Unit, otherError>.Ok)x;
                    return Result<Unit, e>.NewOk(ok.item);
                }
            }

            /// <summary>
            /// Calls f with the unit item only when the first result is Ok; otherwise it returns an
            /// Error holding the same item, and f is not run.
            /// </summary>
            [Serializable]
            internal sealed class CombineContinuation<otherError, e, a> :
              FSharpFunc<Result<Unit, e>, Result<a, e>>
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public FSharpFunc<Unit, Result<a, e>> f;

                [DebuggerNonUserCode]
                internal CombineContinuation(FSharpFunc<Unit, Result<a, e>> f)
                {
                    this.f = f;
                }

                public override Result<a, e> Invoke(Result<Unit, e> _arg1)
                {
                    {
                        Result<Unit, e>.Error error = _arg1 as Result<Unit, e>.Error;
                        if (error != null)
                            return Result<a, e>.NewError(error.item);
                    }
                    Result<Unit, e>.Ok ok = (Result<Unit, e>.Ok)_arg1;
                    return this.f.Invoke(ok.item);
                }
            }

            /// <summary>
            /// Runs the error mapper, then feeds its output to the continuation; the order is
            /// required because the continuation expects error type e.
            /// </summary>
            [Serializable]
            internal sealed class CombineComposition<otherError, e, a> :
              FSharpFunc<Result<Unit, otherError>, Result<a, e>>
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public FSharpFunc<Result<Unit, otherError>, Result<Unit, e>> func1;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public FSharpFunc<Result<Unit, e>, Result<a, e>> func2;

                [DebuggerNonUserCode]
                internal CombineComposition(
                  FSharpFunc<Result<Unit, otherError>, Result<Unit, e>> func1,
                  FSharpFunc<Result<Unit, e>, Result<a, e>> func2)
                {
                    this.func1 = func1;
                    this.func2 = func2;
                }

                public override Result<a, e> Invoke(Result<Unit, otherError> x)
                {
                    return this.func2.Invoke(this.func1.Invoke(x));
                }
            }

            /// <summary>
            /// Curried builder used by Combine: given f, it returns a new mapper-then-continuation
            /// composition, which Combine then applies to c.
            /// </summary>
            [Serializable]
            internal sealed class CombineFactory<otherError, e, a> :
              FSharpFunc<FSharpFunc<Unit, Result<a, e>>,
                FSharpFunc<Result<Unit, otherError>, Result<a, e>>>
            {
                [DebuggerNonUserCode]
                internal CombineFactory()
                {
                }

                public override FSharpFunc<Result<Unit, otherError>, Result<a, e>> Invoke(
                  FSharpFunc<Unit, Result<a, e>> f)
                {
                    FSharpFunc<Result<Unit, otherError>, Result<Unit, e>> func1 =
                      new CombineErrorMapper<otherError, e>();
                    FSharpFunc<Result<Unit, e>, Result<a, e>> func2 =
                      new CombineContinuation<otherError, e, a>(f);
                    return new CombineComposition<otherError, e, a>(func1, func2);
                }
            }

            /// <summary>
            /// Conversion used by BuilderBindErrorMapper for an Error; Invoke throws
            /// NotSupportedException for every input.
            /// </summary>
            [Serializable]
            internal sealed class BuilderBindErrorConversion<otherError, e> : FSharpFunc<otherError, e>
            {
                [DebuggerNonUserCode]
                internal BuilderBindErrorConversion()
                {
                }

                public override e Invoke(otherError x)
                {
                    throw new NotSupportedException("Dynamic invocation of op_Implicit is not supported");
                }
            }

            /// <summary>
            /// Re-types the first result's error for Bind: Ok items are kept unchanged, and Error
            /// items go to BuilderBindErrorConversion.
            /// </summary>
            [Serializable]
            internal sealed class BuilderBindErrorMapper<a, otherError, e> :
              FSharpFunc<Result<a, otherError>, Result<a, e>>
            {
                [DebuggerNonUserCode]
                internal BuilderBindErrorMapper()
                {
                }

                public override Result<a, e> Invoke(Result<a, otherError> x)
                {
                    FSharpFunc<otherError, e> func = new BuilderBindErrorConversion<otherError, e>();
                    {
                        Result<a, otherError>.Error error = x as Result<a, otherError>.Error;
                        if (error != null)
                        {
                            otherError obj = error.item;
                            return Result<a, e>.NewError(func.Invoke(obj));
                        }
                    }
                    Result<a, otherError>.Ok ok = (Result<a, otherError>.Ok)x;
                    return Result<a, e>.NewOk(ok.item);
                }
            }

            /// <summary>
            /// Short-circuits for Bind: an Error is returned with its item unchanged, and only an
            /// Ok item reaches f.
            /// </summary>
            [Serializable]
            internal sealed class BuilderBindContinuation<a, otherError, e, b> :
              FSharpFunc<Result<a, e>, Result<b, e>>
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public FSharpFunc<a, Result<b, e>> f;

                [DebuggerNonUserCode]
                internal BuilderBindContinuation(FSharpFunc<a, Result<b, e>> f)
                {
                    this.f = f;
                }

                public override Result<b, e> Invoke(Result<a, e> _arg1)
                {
                    {
                        Result<a, e>.Error error = _arg1 as Result<a, e>.Error;
                        if (error != null)
                            return Result<b, e>.NewError(error.item);
                    }
                    Result<a, e>.Ok ok = (Result<a, e>.Ok)_arg1;
                    return this.f.Invoke(ok.item);
                }
            }

            /// <summary>
            /// Applies the error mapper first, then the continuation, so Bind's input of error type
            /// otherError ends as a result of error type e.
            /// </summary>
            [Serializable]
            internal sealed class BuilderBindComposition<a, otherError, e, b> :
              FSharpFunc<Result<a, otherError>, Result<b, e>>
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public FSharpFunc<Result<a, otherError>, Result<a, e>> func1;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public FSharpFunc<Result<a, e>, Result<b, e>> func2;

                [DebuggerNonUserCode]
                internal BuilderBindComposition(
                  FSharpFunc<Result<a, otherError>, Result<a, e>> func1,
                  FSharpFunc<Result<a, e>, Result<b, e>> func2)
                {
                    this.func1 = func1;
                    this.func2 = func2;
                }

                public override Result<b, e> Invoke(Result<a, otherError> x)
                {
                    return this.func2.Invoke(this.func1.Invoke(x));
                }
            }

            /// <summary>
            /// Curried builder used by Bind: each Invoke with f allocates a fresh mapper and
            /// continuation and returns their composition, ready to take c.
            /// </summary>
            [Serializable]
            internal sealed class BuilderBindFactory<a, otherError, e, b> :
              FSharpFunc<FSharpFunc<a, Result<b, e>>,
                FSharpFunc<Result<a, otherError>, Result<b, e>>>
            {
                [DebuggerNonUserCode]
                internal BuilderBindFactory()
                {
                }

                public override FSharpFunc<Result<a, otherError>, Result<b, e>> Invoke(
                  FSharpFunc<a, Result<b, e>> f)
                {
                    FSharpFunc<Result<a, otherError>, Result<a, e>> func1 =
                      new BuilderBindErrorMapper<a, otherError, e>();
                    FSharpFunc<Result<a, e>, Result<b, e>> func2 =
                      new BuilderBindContinuation<a, otherError, e, b>(f);
                    return new BuilderBindComposition<a, otherError, e, b>(func1, func2);
                }
            }

            /// <summary>
            /// Conversion used by ReturnFrom for an Error; Invoke throws NotSupportedException for
            /// every input.
            /// </summary>
            [Serializable]
            internal sealed class ReturnFromErrorConversion<e, a> : FSharpFunc<e, a>
            {
                [DebuggerNonUserCode]
                internal ReturnFromErrorConversion()
                {
                }

                public override a Invoke(e x)
                {
                    throw new NotSupportedException("Dynamic invocation of op_Implicit is not supported");
                }
            }
        }
    }
}
