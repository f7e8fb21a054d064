using System;
using System.Collections.Generic;
using Elvera.Batteries;
using Elvera.Batteries.Errors;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Xunit;
using R = Elvera.Batteries.Errors.Result;

namespace Elvera.Tests.Batteries
{
    public class ResultTests
    {
        private static Result<T, string> Ok<T>(T x) => Result<T, string>.NewOk(x);
        private static Result<T, string> Err<T>(string e) => Result<T, string>.NewError(e);
        private static string ErrorOf<T>(Result<T, string> r) => ((Result<T, string>.Error)r).Item;
        private static T OkOf<T>(Result<T, string> r) => ((Result<T, string>.Ok)r).Item;
        private static FSharpFunc<A, B> F<A, B>(Func<A, B> f) => FSharpFunc<A, B>.FromConverter(x => f(x));

        [Fact]
        public void BindMapTupleAndBuildersStopAtTheFirstError()
        {
            var calls = new List<int>();
            var half = F<int, Result<int, string>>(x => { calls.Add(x); return x % 2 == 0 ? Ok(x / 2) : Err<int>("odd " + x); });

            Assert.Equal(3, OkOf(R.bind(half, R.map(F<int, int>(x => x + 1), Ok(5)))));
            Assert.Equal("odd 3", ErrorOf(R.bind(half, R.bind(half, Ok(6)))));
            Assert.Equal("first", ErrorOf(R.bind(half, Err<int>("first"))));
            Assert.Equal(new[] { 6, 6, 3 }, calls);

            Assert.Equal(Tuple.Create(1, "a", true), OkOf(R.tuple3(Ok(1), Ok("a"), Ok(true))));
            Assert.Equal("b", ErrorOf(R.tuple3(Ok(1), Err<string>("b"), Err<bool>("c"))));
            Assert.Equal("b", ErrorOf(R.tuple7(Ok(1), Err<int>("b"), Ok(3), Ok(4), Err<int>("e"), Ok(6), Ok(7))));

            calls.Clear();
            var builder = AutoOpen.result;
            var bound = builder.Bind(Ok(4), F<int, Result<int, string>>(x => builder.Bind(half.Invoke(x), F<int, Result<int, string>>(y => builder.Bind(half.Invoke(y + 1), half)))));
            Assert.Equal("odd 3", ErrorOf(bound));
            Assert.Equal(new[] { 4, 3 }, calls);

            calls.Clear();
            var loop = Experimental.ResultEx.For(new[] { 2, 4, 5, 6 }, half);
            Assert.Equal("odd 5", ErrorOf(loop));
            Assert.Equal(new[] { 2, 4, 5 }, calls);
        }

        [Fact]
        public void SevenFoldBindReportsTheEarliestError()
        {
            var called = false;
            var r = AutoOpen.result.Bind(Tuple.Create(Ok(1), Ok(2), Ok(3), Err<int>("fourth"), Ok(5), Err<int>("sixth"), Ok(7)),
                F<Tuple<int, int, int, int, int, int, int>, Result<int, string>>(t => { called = true; return Ok(0); }));
            Assert.Equal("fourth", ErrorOf(r));
            Assert.False(called);
        }

        [Fact]
        public void TryFinallyRunsTheHandlerAndSequenceKeepsOrder()
        {
            var ran = false;
            var guarded = AutoOpen.result.TryFinally(F<int, Result<int, string>>(x => throw new InvalidOperationException()), F<Unit, Unit>(_ => { ran = true; return null; }));
            Assert.Throws<InvalidOperationException>(() => guarded.Invoke(1));
            Assert.True(ran);

            Assert.Equal(new[] { 1, 2 }, OkOf(R.sequence(ListModule.OfArray(new[] { Ok(1), Ok(2) }))));
            Assert.Equal("x", ErrorOf(R.sequence(ListModule.OfArray(new[] { Ok(1), Err<int>("x"), Err<int>("y") }))));
        }

        [Fact]
        public void GetSuccessRethrowsAnExceptionPayload()
        {
            Assert.Equal(5, Result<int, Exception>.NewOk(5).GetSuccess());
            var e = new TimeoutException();
            Assert.Same(e, Assert.Throws<TimeoutException>(() => Result<int, Exception>.NewError(e).GetSuccess()));
        }
    }
}
