/*
 * Function objects that back Result computation expressions: a wrapper that runs a cleanup
 * callback after a Result-producing function whether it returns or throws, closures that pair an
 * enumerator with loop steps, and curried tuple constructors of two to eight elements. The tuple
 * builders for six or more elements take the first five arguments in one call. They then return a
 * second closure that stores those values until the remaining arguments arrive, because the
 * optimized multi-argument closure base types stop at five arguments.
 */
using System.Collections.Generic;
namespace Elvera.Batteries.Errors
{
	using Microsoft.FSharp.Core;
	using static Microsoft.FSharp.Core.OptimizedClosures;

	/// <summary>
	/// This module provides useful functions for working with explicit error handling
	/// based on Result.
	/// </summary>
	public static partial class Result
	{
		internal sealed partial class TryFinallyClosure<TIn, TOk, TError> : FSharpFunc<TIn, Result<TOk, TError>>
		{
			internal TryFinallyClosure(FSharpFunc<TIn, Result<TOk, TError>> f, FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> handler)
			{
				this.f = f;
				this.handler = handler;
			}
			/// <summary>
			/// Runs f on the argument and then the handler. If f throws, the handler still runs and
			/// the exception propagates.
			/// </summary>
			public override Result<TOk, TError> Invoke(TIn x)
			{
				Result<TOk, TError> result;
				try
				{
					result = this.f.Invoke(x);
				}
				finally
				{
					// The unit argument is passed as null, which is how F# represents unit at
					// runtime.
					this.handler.Invoke(null);
				}
				// Reached only when f returned normally, so result is always assigned here.
				return result;
			}
		}

		/// <summary>
		/// Wraps an enumerator as a unit-to-bool function. Each call advances the enumerator it
		/// holds in place, so any other holder of the same instance sees the new Current, and false
		/// marks the end of the sequence.
		/// </summary>
		internal sealed class MoveNextClosure<a> : FSharpFunc<Microsoft.FSharp.Core.Unit, bool>
		{
			public System.Collections.Generic.IEnumerator<a> @enum;

			internal MoveNextClosure(System.Collections.Generic.IEnumerator<a> @enum)
			{
				this.@enum = @enum;
			}
			public override bool Invoke(Microsoft.FSharp.Core.Unit _arg71) => ((System.Collections.IEnumerator)this.@enum).MoveNext();
		}

		internal sealed partial class ForBodyClosure<b, e, a> : FSharpFunc<Microsoft.FSharp.Core.Unit, Result<b, e>>
		{
			/// <summary>
			/// Together with the enumerator below, this lets a loop-body step be invoked with
			/// nothing but a unit argument.
			/// </summary>
			public FSharpFunc<a, Result<b, e>> f;

			public System.Collections.Generic.IEnumerator<a> @enum;

			internal ForBodyClosure(FSharpFunc<a, Result<b, e>> f, System.Collections.Generic.IEnumerator<a> @enum)
			{
				this.f = f;
				this.@enum = @enum;
			}
		}

		internal sealed class BindMakeTuple2<T1, T2> : FSharpFunc<T1, T2, System.Tuple<T1, T2>>
		{
			internal BindMakeTuple2()
			{
			}
			/// <summary>
			/// Each call allocates a fresh tuple; for example Invoke(1, 2) yields a Tuple of (1,
			/// 2).
			/// </summary>
			public override System.Tuple<T1, T2> Invoke(T1 a, T2 b) => new System.Tuple<T1, T2>(a, b);
		}

		internal sealed class BindMakeTuple3<T1, T2, T3> : FSharpFunc<T1, T2, T3, System.Tuple<T1, T2, T3>>
		{
			internal BindMakeTuple3()
			{
			}
			public override System.Tuple<T1, T2, T3> Invoke(T1 a, T2 b, T3 c) => new System.Tuple<T1, T2, T3>(a, b, c);
		}

		internal sealed class BindMakeTuple4<T1, T2, T3, T4> : FSharpFunc<T1, T2, T3, T4, System.Tuple<T1, T2, T3, T4>>
		{
			internal BindMakeTuple4()
			{
			}
			public override System.Tuple<T1, T2, T3, T4> Invoke(T1 a, T2 b, T3 c, T4 d) => new System.Tuple<T1, T2, T3, T4>(a, b, c, d);
		}

		internal sealed class BindMakeTuple5<T1, T2, T3, T4, T5> : FSharpFunc<T1, T2, T3, T4, T5, System.Tuple<T1, T2, T3, T4, T5>>
		{
			internal BindMakeTuple5()
			{
			}
			public override System.Tuple<T1, T2, T3, T4, T5> Invoke(T1 a, T2 b, T3 c, T4 d, T5 e) => new System.Tuple<T1, T2, T3, T4, T5>(a, b, c, d, e);
		}

		internal sealed class BindMakeTuple6<T1, T2, T3, T4, T5, T6> : FSharpFunc<T1, T2, T3, T4, T5, FSharpFunc<T6, System.Tuple<T1, T2, T3, T4, T5, T6>>>
		{
			internal BindMakeTuple6()
			{
			}
			/// <summary>
			/// Returns a BindMakeTuple6Rest holding the five values; applying that to the sixth
			/// builds the tuple, so Invoke(1, 2, 3, 4, 5) followed by Invoke(6) gives (1, 2, 3, 4,
			/// 5, 6).
			/// </summary>
			public override FSharpFunc<T6, System.Tuple<T1, T2, T3, T4, T5, T6>> Invoke(T1 a, T2 b, T3 c, T4 d, T5 e) => new BindMakeTuple6Rest<T1, T2, T3, T4, T5, T6>(this, a, b, c, d, e);
		}

		internal sealed class BindMakeTuple6Rest<T1, T2, T3, T4, T5, T6> : FSharpFunc<T6, System.Tuple<T1, T2, T3, T4, T5, T6>>
		{
			/// <summary>
			/// Reference to the closure that created this one; Invoke builds the tuple only from
			/// the captured fields and its own argument.
			/// </summary>
			public Result.BindMakeTuple6<T1, T2, T3, T4, T5, T6> parent;

			public T1 a;

			public T2 b;

			public T3 c;

			public T4 d;

			public T5 e;

			internal BindMakeTuple6Rest(Result.BindMakeTuple6<T1, T2, T3, T4, T5, T6> f, T1 a, T2 b, T3 c, T4 d, T5 e)
			{
				this.parent = f;
				this.a = a;
				this.b = b;
				this.c = c;
				this.d = d;
				this.e = e;
			}
			public override System.Tuple<T1, T2, T3, T4, T5, T6> Invoke(T6 f)
			{
				return new System.Tuple<T1, T2, T3, T4, T5, T6>(this.a, this.b, this.c, this.d, this.e, f);
			}
		}

		internal sealed class BindMakeTuple7<k, m, n, o, p, q, r> : FSharpFunc<k, m, n, o, p, FSharpFunc<q, FSharpFunc<r, System.Tuple<k, m, n, o, p, q, r>>>>
		{
			internal BindMakeTuple7()
			{
			}
			/// <summary>
			/// Same split as the six-element case, but the returned closure takes the last two
			/// values.
			/// </summary>
			public override FSharpFunc<q, FSharpFunc<r, System.Tuple<k, m, n, o, p, q, r>>> Invoke(k a, m b, n c, o d, p e) => new BindMakeTuple7Rest<k, m, n, o, p, q, r>(this, a, b, c, d, e);
		}

		/// <summary>
		/// Deriving from the two-argument optimized base lets q and r be supplied in one call,
		/// while callers can still apply them one at a time as a curried function.
		/// </summary>
		internal sealed class BindMakeTuple7Rest<k, m, n, o, p, q, r> : FSharpFunc<q, r, System.Tuple<k, m, n, o, p, q, r>>
		{
			public Result.BindMakeTuple7<k, m, n, o, p, q, r> parent;

			public k a;

			public m b;

			public n c;

			public o d;

			public p e;

			internal BindMakeTuple7Rest(Result.BindMakeTuple7<k, m, n, o, p, q, r> f, k a, m b, n c, o d, p e)
			{
				this.parent = f;
				this.a = a;
				this.b = b;
				this.c = c;
				this.d = d;
				this.e = e;
			}
			public override System.Tuple<k, m, n, o, p, q, r> Invoke(q f, r g) => new System.Tuple<k, m, n, o, p, q, r>(this.a, this.b, this.c, this.d, this.e, f, g);
		}

		internal sealed class BindMakeTuple8<a, c, d, e, f, g, h, i> : FSharpFunc<a, c, d, e, f, FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, System.Tuple<a, c, d, e, f, g, h, System.Tuple<i>>>>>>
		{
			internal BindMakeTuple8()
			{
			}
			/// <summary>
			/// After the first five values, the remaining three are taken together by
			/// BindMakeTuple8Rest.
			/// </summary>
			public override FSharpFunc<g, FSharpFunc<h, FSharpFunc<i, System.Tuple<a, c, d, e, f, g, h, System.Tuple<i>>>>> Invoke(a j, c b, d k, e m, f n) => new BindMakeTuple8Rest<a, c, d, e, f, g, h, i>(this, j, b, k, m, n);
		}

		internal sealed class BindMakeTuple8Rest<T0, T1, T2, T3, f, g, h, i> : FSharpFunc<g, h, i, System.Tuple<T0, T1, T2, T3, f, g, h, System.Tuple<i>>>
		{
			public Result.BindMakeTuple8<T0, T1, T2, T3, f, g, h, i> parent;

			public T0 a;

			public T1 b;

			public T2 c;

			public T3 d;

			public f e;

			internal BindMakeTuple8Rest(Result.BindMakeTuple8<T0, T1, T2, T3, f, g, h, i> j, T0 a, T1 b, T2 c, T3 d, f e)
			{
				this.parent = j;
				this.a = a;
				this.b = b;
				this.c = c;
				this.d = d;
				this.e = e;
			}
			/// <summary>
			/// System.Tuple holds at most seven direct items, so the eighth value goes into a
			/// one-element Tuple used as the Rest slot and is read back as Rest.Item1.
			/// </summary>
			public override System.Tuple<T0, T1, T2, T3, f, g, h, System.Tuple<i>> Invoke(g j, h k, i m) => new System.Tuple<T0, T1, T2, T3, f, g, h, System.Tuple<i>>(this.a, this.b, this.c, this.d, this.e, j, k, new System.Tuple<i>(m));
		}
	}
}
