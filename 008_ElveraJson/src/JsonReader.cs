/*
 * Builds and runs JSON readers, where each JsonReader<a> wraps a function from a JsonValue to a
 * Result holding either a value or a JsonError. The static functions combine readers without
 * reading anything; each stores its inputs in a small closure object whose Invoke does the work
 * only when run calls the wrapped function. bind, combine and the builder's Bind run the first
 * reader, stop at its error, and otherwise use its value to pick the next reader, which reads the
 * same JsonValue again. either falls back to a second reader on error, annotate swaps any error
 * for an UnexpectedValue, and apply runs two readers and joins them. JsonReaderBuilder exposes
 * Return, Zero and Bind in the shape F# computation expressions use.
 */
using Elvera.Batteries.Errors;
using Microsoft.FSharp.Core;
using System;
using System.Diagnostics;

namespace Elvera.Json
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class JsonReader
    {
        /// <summary>
        /// Wraps r so that any error it returns, whatever its kind, is replaced by an
        /// UnexpectedValue holding expectedMsg and the JsonValue this reader was given. A
        /// successful value passes through unchanged.
        /// </summary>
        [CompilationArgumentCounts(new[]
        {
            1, 
            1
        })]
        public static JsonReader<a> annotate<a>(string expectedMsg, JsonReader<a> r)
        {
            return JsonReader<a>.NewJsonReader(new JsonReader.AnnotateClosure<a>(expectedMsg, r));
        }

        /// <summary>
        /// Reads a function with f and an argument with x from the same JsonValue and applies one
        /// to the other. Both readers run on every read, and when both fail the error from f is the
        /// one reported.
        /// </summary>
        [CompilationArgumentCounts(new[]
        {
            1, 
            1
        })]
        public static JsonReader<b> apply<a, b>(JsonReader<FSharpFunc<a, b>> f, JsonReader<a> x)
        {
            return JsonReader<b>.NewJsonReader(new JsonReader.ApplyClosure<b, a>(f, x));
        }

        /// <summary>
        /// The second reader is chosen from the first reader's value, so what is read next can
        /// depend on what was read before. Both readers get the same JsonValue, and f is not called
        /// when r fails.
        /// </summary>
        [CompilationArgumentCounts(new[]
        {
            1, 
            1
        })]
        public static JsonReader<b> bind<a, b>(FSharpFunc<a, JsonReader<b>> f, JsonReader<a> r)
        {
            return JsonReader<b>.NewJsonReader(new JsonReader.BindClosure<b, a>(f, r));
        }

        [CompilationArgumentCounts(new[]
        {
            1, 
            1
        })]
        public static JsonReader<b> combine<a, b>(JsonReader<a> e, JsonReader<b> f)
        {
            // Wraps f in a function that ignores its argument, so combine becomes a bind whose
            // second reader is fixed: e still runs first and its error still stops f, but e's
            // value is dropped.
            FSharpFunc<a, JsonReader<b>> f2 = new ConstClosure<a, b>(f);
            return JsonReader<b>.NewJsonReader(new JsonReader.CombineClosure<b, a>(e, f2));
        }

        /// <summary>
        /// Tries e first and returns its value on success. On any error that error is discarded and
        /// b reads the same JsonValue, so when both fail only b's error is seen.
        /// </summary>
        [CompilationArgumentCounts(new[]
        {
            1, 
            1
        })]
        public static JsonReader<a> either<a>(JsonReader<a> e, JsonReader<a> b)
        {
            return JsonReader<a>.NewJsonReader(new JsonReader.EitherClosure<a>(e, b));
        }

        /// <summary>
        /// A reader that ignores its input and always returns e, suited to the failing branch of
        /// bind or either.
        /// </summary>
        public static JsonReader<a> fail<a>(JsonError e)
        {
            return JsonReader<a>.NewJsonReader(new JsonReader.FailClosure<a>(e));
        }

        /// <summary>
        /// Takes a printf-style format; once all its arguments are supplied, the formatted string
        /// becomes an ErrorWithMessage and the result is a reader that always fails with it. For
        /// example, the format "missing %s" given "id" yields a reader failing with the message
        /// "missing id".
        /// </summary>
        public static a failwithf<a, b>(PrintfFormat<a, Unit, string, JsonReader<b>> f)
        {
            return PrintfModule.PrintFormatToStringThen<JsonReader<b>, a>(new JsonReader.FailWithMessageClosure<b>(), f);
        }

        [CompilationArgumentCounts(new[]
        {
            1, 
            1
        })]
        public static JsonReader<b> map<a, b>(FSharpFunc<a, b> f, JsonReader<a> reader)
        {
            // Takes the raw function out of reader up front, so the new reader calls it directly
            // and then passes its Result through MapResultClosure, which applies f only to an Ok
            // value.
            FSharpFunc<JsonValue, Result<a, JsonError>> item = reader.item;
            FSharpFunc<Result<a, JsonError>, Result<b, JsonError>> func = new MapResultClosure<a, b>(f);
            return JsonReader<b>.NewJsonReader(new JsonReader.MapClosure<b, a>(item, func));
        }

        [CompilationArgumentCounts(new[]
        {
            1, 
            1
        })]
        public static Result<a, JsonError> run<a>(JsonReader<a> reader, JsonValue x)
        {
            // The only place where reading happens: it invokes the wrapped function on x, and
            // every combinator above only builds a new function for this call to execute.
            FSharpFunc<JsonValue, Result<a, JsonError>> item = reader.item;
            return item.Invoke(x);
        }

        /// <summary>
        /// A reader that ignores its input and always succeeds with x, so it cannot fail.
        /// </summary>
        public static JsonReader<a> succeed<a>(a x)
        {
            return JsonReader<a>.NewJsonReader(new JsonReader.SucceedClosure<a>(x));
        }

        /// <summary>
        /// Holds the value given to succeed and returns it as Ok for every JsonValue.
        /// </summary>
        [Serializable]
        internal sealed class SucceedClosure<a> : FSharpFunc<JsonValue, Result<a, JsonError>>
        {
            public a x;

            [DebuggerNonUserCode]
            internal SucceedClosure(a x)
            {
                this.x = x;
            }

            public override Result<a, JsonError> Invoke(JsonValue json)
            {
                return Result<a, JsonError>.NewOk(this.x);
            }
        }

        /// <summary>
        /// Returns the stored error for every JsonValue, so the reader made by fail never looks at
        /// its input.
        /// </summary>
        [Serializable]
        internal sealed class FailClosure<a> : FSharpFunc<JsonValue, Result<a, JsonError>>
        {
            public JsonError e;

            [DebuggerNonUserCode]
            internal FailClosure(JsonError e)
            {
                this.e = e;
            }

            public override Result<a, JsonError> Invoke(JsonValue json)
            {
                return Result<a, JsonError>.NewError(this.e);
            }
        }

        [Serializable]
        internal sealed class ErrorClosure<a> : FSharpFunc<JsonValue, Result<a, JsonError>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public JsonError e;

            [DebuggerNonUserCode]
            internal ErrorClosure(JsonError e)
            {
                this.e = e;
            }

            public override Result<a, JsonError> Invoke(JsonValue json)
            {
                return Result<a, JsonError>.NewError(this.e);
            }
        }

        /// <summary>
        /// Always fails with the message error that FailWithMessageClosure built from the formatted
        /// string.
        /// </summary>
        [Serializable]
        internal sealed class MessageErrorClosure<b> : FSharpFunc<JsonValue, Result<b, JsonError>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public JsonError e;

            [DebuggerNonUserCode]
            internal MessageErrorClosure(JsonError e)
            {
                this.e = e;
            }

            public override Result<b, JsonError> Invoke(JsonValue value)
            {
                return Result<b, JsonError>.NewError(this.e);
            }
        }

        /// <summary>
        /// Receives the finished message from the printf formatting in failwithf and turns it into
        /// a reader that always fails with that message.
        /// </summary>
        [Serializable]
        internal sealed class FailWithMessageClosure<b> : FSharpFunc<string, JsonReader<b>>
        {
            [DebuggerNonUserCode]
            internal FailWithMessageClosure()
            {
            }

            public override JsonReader<b> Invoke(string s)
            {
                JsonError e = JsonError.NewErrorWithMessage(s);
                return JsonReader<b>.NewJsonReader(new JsonReader.MessageErrorClosure<b>(e));
            }
        }

        /// <summary>
        /// Maps the Ok side of a Result with f and carries an Error across. The output Result has
        /// type b, so the error must be rewrapped in a new Error rather than returned as it is.
        /// </summary>
        [Serializable]
        internal sealed class MapResultClosure<a, b> : FSharpFunc<Result<a, JsonError>, Result<b, JsonError>>
        {
            public FSharpFunc<a, b> f;

            [DebuggerNonUserCode]
            internal MapResultClosure(FSharpFunc<a, b> f)
            {
                this.f = f;
            }

            public override Result<b, JsonError> Invoke(Result<a, JsonError> result)
            {
                Result<a, JsonError>.Error error = result as Result<a, JsonError>.Error;
                if (error != null)
                {
                    JsonError item = error.Item;
                    return Result<b, JsonError>.NewError(item);
                }
                // Anything that is not Error is taken as Ok, the only other case of Result.
                Result<a, JsonError>.Ok ok = (Result<a, JsonError>.Ok)result;
                a item2 = ok.Item;
                return Result<b, JsonError>.NewOk(this.f.Invoke(item2));
            }
        }

        /// <summary>
        /// Runs the extracted reader function and then the result mapper, so the inner reader runs
        /// once per read and f sees only its Ok value.
        /// </summary>
        [Serializable]
        internal sealed class MapClosure<b, a> : FSharpFunc<JsonValue, Result<b, JsonError>>
        {
            public FSharpFunc<JsonValue, Result<a, JsonError>> r;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Result<a, JsonError>, Result<b, JsonError>> func2;

            [DebuggerNonUserCode]
            internal MapClosure(FSharpFunc<JsonValue, Result<a, JsonError>> r, FSharpFunc<Result<a, JsonError>, Result<b, JsonError>> func2)
            {
                this.r = r;
                this.func2 = func2;
            }

            public override Result<b, JsonError> Invoke(JsonValue x)
            {
                return this.func2.Invoke(this.r.Invoke(x));
            }
        }

        [Serializable]
        internal sealed class BindClosure<b, a> : FSharpFunc<JsonValue, Result<b, JsonError>>
        {
            public FSharpFunc<a, JsonReader<b>> f;

            public JsonReader<a> r;

            [DebuggerNonUserCode]
            internal BindClosure(FSharpFunc<a, JsonReader<b>> f, JsonReader<a> r)
            {
                this.f = f;
                this.r = r;
            }

            public override Result<b, JsonError> Invoke(JsonValue j)
            {
                // The same JsonValue j goes to both readers. The second reader is built from the
                // first one's value only on success, and an error from r returns before f is
                // invoked.
                Result<a, JsonError> result = this.r.item.Invoke(j);
                Result<a, JsonError>.Error error = result as Result<a, JsonError>.Error;
                if (error != null)
                {
                    JsonError item = error.Item;
                    return Result<b, JsonError>.NewError(item);
                }
                Result<a, JsonError>.Ok ok = (Result<a, JsonError>.Ok)result;
                a item2 = ok.Item;
                JsonReader<b> result2 = this.f.Invoke(item2);
                return result2.item.Invoke(j);
            }
        }

        /// <summary>
        /// Returns the same reader b whatever value it receives; combine uses it to ignore the
        /// first reader's result.
        /// </summary>
        [Serializable]
        internal sealed class ConstClosure<a, T1> : FSharpFunc<a, JsonReader<T1>>
        {
            public JsonReader<T1> b;

            [DebuggerNonUserCode]
            internal ConstClosure(JsonReader<T1> b)
            {
                this.b = b;
            }

            public override JsonReader<T1> Invoke(a value)
            {
                return this.b;
            }
        }

        [Serializable]
        internal sealed class CombineClosure<b, T1> : FSharpFunc<JsonValue, Result<b, JsonError>>
        {
            public JsonReader<T1> a;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<T1, JsonReader<b>> f;

            [DebuggerNonUserCode]
            internal CombineClosure(JsonReader<T1> a, FSharpFunc<T1, JsonReader<b>> f)
            {
                this.a = a;
                this.f = f;
            }

            public override Result<b, JsonError> Invoke(JsonValue j)
            {
                // Runs a, and on Ok passes its value to f (a ConstClosure when made by combine),
                // then runs the returned reader on the same j.
                Result<T1, JsonError> result = this.a.item.Invoke(j);
                Result<T1, JsonError>.Error error = result as Result<T1, JsonError>.Error;
                if (error != null)
                {
                    JsonError item = error.Item;
                    return Result<b, JsonError>.NewError(item);
                }
                Result<T1, JsonError>.Ok ok = (Result<T1, JsonError>.Ok)result;
                T1 item2 = ok.Item;
                return this.f.Invoke(item2).item.Invoke(j);
            }
        }

        [Serializable]
        internal sealed class ApplyClosure<b, a> : FSharpFunc<JsonValue, Result<b, JsonError>>
        {
            public JsonReader<FSharpFunc<a, b>> f;

            public JsonReader<a> x;

            [DebuggerNonUserCode]
            internal ApplyClosure(JsonReader<FSharpFunc<a, b>> f, JsonReader<a> x)
            {
                this.f = f;
                this.x = x;
            }

            public override Result<b, JsonError> Invoke(JsonValue j)
            {
                // Both readers run before either result is checked, so x is read even when f has
                // already failed. If f failed, that error is returned ahead of any error from x.
                Result<FSharpFunc<a, b>, JsonError> result = this.f.item.Invoke(j);
                Result<a, JsonError> result2 = this.x.item.Invoke(j);
                Result<FSharpFunc<a, b>, JsonError>.Error error = result as Result<FSharpFunc<a, b>, JsonError>.Error;
                if (error != null)
                {
                    JsonError item = error.Item;
                    return Result<b, JsonError>.NewError(item);
                }
                Result<FSharpFunc<a, b>, JsonError>.Ok funcOk = (Result<FSharpFunc<a, b>, JsonError>.Ok)result;
                Result<a, JsonError>.Error error2 = result2 as Result<a, JsonError>.Error;
                if (error2 != null)
                {
                    JsonError item2 = error2.Item;
                    return Result<b, JsonError>.NewError(item2);
                }
                Result<a, JsonError>.Ok valueOk = (Result<a, JsonError>.Ok)result2;
                a item3 = valueOk.Item;
                FSharpFunc<a, b> item4 = funcOk.Item;
                // Example: if f reads a function that adds one and x reads 41, the result is Ok
                // 42.
                return Result<b, JsonError>.NewOk(item4.Invoke(item3));
            }
        }

        [Serializable]
        internal sealed class EitherClosure<T0> : FSharpFunc<JsonValue, Result<T0, JsonError>>
        {
            public JsonReader<T0> a;

            public JsonReader<T0> b;

            [DebuggerNonUserCode]
            internal EitherClosure(JsonReader<T0> a, JsonReader<T0> b)
            {
                this.a = a;
                this.b = b;
            }

            public override Result<T0, JsonError> Invoke(JsonValue j)
            {
                Result<T0, JsonError> result = this.a.item.Invoke(j);
                // Only whether a failed matters here; its error is dropped, and b's result, Ok or
                // Error, is returned unchanged.
                if (result is Result<T0, JsonError>.Error)
                {
                    return this.b.item.Invoke(j);
                }
                Result<T0, JsonError>.Ok ok = (Result<T0, JsonError>.Ok)result;
                T0 item = ok.Item;
                return Result<T0, JsonError>.NewOk(item);
            }
        }

        [Serializable]
        internal sealed class AnnotateClosure<a> : FSharpFunc<JsonValue, Result<a, JsonError>>
        {
            public string expectedMsg;

            public JsonReader<a> r;

            [DebuggerNonUserCode]
            internal AnnotateClosure(string expectedMsg, JsonReader<a> r)
            {
                this.expectedMsg = expectedMsg;
                this.r = r;
            }

            public override Result<a, JsonError> Invoke(JsonValue j)
            {
                Result<a, JsonError> result = this.r.item.Invoke(j);
                if (result is Result<a, JsonError>.Error)
                {
                    // The inner error is discarded, and the new error records expectedMsg together
                    // with j exactly as this reader received it.
                    return Result<a, JsonError>.NewError(JsonError.NewUnexpectedValue(this.expectedMsg, j));
                }
                Result<a, JsonError>.Ok ok = (Result<a, JsonError>.Ok)result;
                a item = ok.Item;
                return Result<a, JsonError>.NewOk(item);
            }
        }

        /// <summary>
        /// Holds no state; each method builds a new reader. Return wraps a value, Zero yields a
        /// reader of unit, and Bind sequences two readers the way bind does but takes the reader
        /// first and the function second.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.ObjectType)]
        public class JsonReaderBuilder
        {
            public JsonReader<f> Return<f>(f x)
            {
                return JsonReader<f>.NewJsonReader(new JsonReader.ReturnClosure<f>(x));
            }

            public JsonReader<Unit> Zero()
            {
                return JsonReader<Unit>.NewJsonReader(new JsonReader.ZeroClosure());
            }

            public JsonReader<b> Bind<a, b>(JsonReader<a> r, FSharpFunc<a, JsonReader<b>> f)
            {
                return JsonReader<b>.NewJsonReader(new JsonReader.BuilderBindClosure<b, a>(r, f));
            }
        }

        /// <summary>
        /// Behaves like SucceedClosure: the builder's Return value comes back as Ok for every
        /// JsonValue.
        /// </summary>
        [Serializable]
        internal sealed class ReturnClosure<f> : FSharpFunc<JsonValue, Result<f, JsonError>>
        {
            public f x;

            [DebuggerNonUserCode]
            internal ReturnClosure(f x)
            {
                this.x = x;
            }

            public override Result<f, JsonError> Invoke(JsonValue json)
            {
                return Result<f, JsonError>.NewOk(this.x);
            }
        }

        [Serializable]
        internal sealed class ZeroClosure : FSharpFunc<JsonValue, Result<Unit, JsonError>>
        {
            [DebuggerNonUserCode]
            internal ZeroClosure()
            {
            }

            public override Result<Unit, JsonError> Invoke(JsonValue json)
            {
                // Unit's single value is represented as null, so this reader always succeeds with
                // unit whatever it is given.
                return Result<Unit, JsonError>.NewOk(null);
            }
        }

        [Serializable]
        internal sealed class BuilderBindClosure<b, a> : FSharpFunc<JsonValue, Result<b, JsonError>>
        {
            public JsonReader<a> r;

            public FSharpFunc<a, JsonReader<b>> f;

            [DebuggerNonUserCode]
            internal BuilderBindClosure(JsonReader<a> r, FSharpFunc<a, JsonReader<b>> f)
            {
                this.r = r;
                this.f = f;
            }

            public override Result<b, JsonError> Invoke(JsonValue j)
            {
                // Same steps as BindClosure: stop at r's error, otherwise build the next reader
                // from r's value and run it on the same j.
                Result<a, JsonError> result = this.r.item.Invoke(j);
                Result<a, JsonError>.Error error = result as Result<a, JsonError>.Error;
                if (error != null)
                {
                    JsonError item = error.Item;
                    return Result<b, JsonError>.NewError(item);
                }
                Result<a, JsonError>.Ok ok = (Result<a, JsonError>.Ok)result;
                a item2 = ok.Item;
                JsonReader<b> result2 = this.f.Invoke(item2);
                return result2.item.Invoke(j);
            }
        }
    }
}
