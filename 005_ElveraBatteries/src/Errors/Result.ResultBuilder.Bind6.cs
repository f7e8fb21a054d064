using System;
using Microsoft.FSharp.Core;

namespace Elvera.Batteries.Errors
{
    public static partial class Result
    {
        public partial class ResultBuilder
        {
            public Result<a7, a1> Bind<t, a1, a2, a3, a4, a5, a6, a7>(Tuple<Result<t, a1>, Result<a2, a1>, Result<a3, a1>, Result<a4, a1>, Result<a5, a1>, Result<a6, a1>> c, FSharpFunc<Tuple<t, a2, a3, a4, a5, a6>, Result<a7, a1>> f)
            {
                var first = c.Item1;
                var second = c.Item2;
                var third = c.Item3;
                var fourth = c.Item4;
                var fifth = c.Item5;
                var sixth = c.Item6;
                var withFirst = (first is Result<t, a1>.Error) ? Result<FSharpFunc<a2, FSharpFunc<a3, FSharpFunc<a4, FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>>>>, a1>.NewError(((Result<t, a1>.Error)first).item) : Result<FSharpFunc<a2, FSharpFunc<a3, FSharpFunc<a4, FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>>>>, a1>.NewOk(new BindMakeTuple6<t, a2, a3, a4, a5, a6>().Invoke(((Result<t, a1>.Ok)first).item));
                var withSecond = (withFirst is Result<FSharpFunc<a2, FSharpFunc<a3, FSharpFunc<a4, FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>>>>, a1>.Error) ? Result<FSharpFunc<a3, FSharpFunc<a4, FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>>>, a1>.NewError(((Result<FSharpFunc<a2, FSharpFunc<a3, FSharpFunc<a4, FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>>>>, a1>.Error)withFirst).item) : (second is Result<a2, a1>.Error) ? Result<FSharpFunc<a3, FSharpFunc<a4, FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>>>, a1>.NewError(((Result<a2, a1>.Error)second).item) : Result<FSharpFunc<a3, FSharpFunc<a4, FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>>>, a1>.NewOk(((Result<FSharpFunc<a2, FSharpFunc<a3, FSharpFunc<a4, FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>>>>, a1>.Ok)withFirst).item.Invoke(((Result<a2, a1>.Ok)second).item));
                var withThird = (withSecond is Result<FSharpFunc<a3, FSharpFunc<a4, FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>>>, a1>.Error) ? Result<FSharpFunc<a4, FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>>, a1>.NewError(((Result<FSharpFunc<a3, FSharpFunc<a4, FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>>>, a1>.Error)withSecond).item) : (third is Result<a3, a1>.Error) ? Result<FSharpFunc<a4, FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>>, a1>.NewError(((Result<a3, a1>.Error)third).item) : Result<FSharpFunc<a4, FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>>, a1>.NewOk(((Result<FSharpFunc<a3, FSharpFunc<a4, FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>>>, a1>.Ok)withSecond).item.Invoke(((Result<a3, a1>.Ok)third).item));
                var withFourth = (withThird is Result<FSharpFunc<a4, FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>>, a1>.Error) ? Result<FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>, a1>.NewError(((Result<FSharpFunc<a4, FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>>, a1>.Error)withThird).item) : (fourth is Result<a4, a1>.Error) ? Result<FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>, a1>.NewError(((Result<a4, a1>.Error)fourth).item) : Result<FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>, a1>.NewOk(((Result<FSharpFunc<a4, FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>>, a1>.Ok)withThird).item.Invoke(((Result<a4, a1>.Ok)fourth).item));
                var withFifth = (withFourth is Result<FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>, a1>.Error) ? Result<FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>, a1>.NewError(((Result<FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>, a1>.Error)withFourth).item) : (fifth is Result<a5, a1>.Error) ? Result<FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>, a1>.NewError(((Result<a5, a1>.Error)fifth).item) : Result<FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>, a1>.NewOk(((Result<FSharpFunc<a5, FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>>, a1>.Ok)withFourth).item.Invoke(((Result<a5, a1>.Ok)fifth).item));
                var allValues = (withFifth is Result<FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>, a1>.Error) ? Result<Tuple<t, a2, a3, a4, a5, a6>, a1>.NewError(((Result<FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>, a1>.Error)withFifth).item) : (sixth is Result<a6, a1>.Error) ? Result<Tuple<t, a2, a3, a4, a5, a6>, a1>.NewError(((Result<a6, a1>.Error)sixth).item) : Result<Tuple<t, a2, a3, a4, a5, a6>, a1>.NewOk(((Result<FSharpFunc<a6, Tuple<t, a2, a3, a4, a5, a6>>, a1>.Ok)withFifth).item.Invoke(((Result<a6, a1>.Ok)sixth).item));
                return (allValues is Result<Tuple<t, a2, a3, a4, a5, a6>, a1>.Error) ? Result<a7, a1>.NewError(((Result<Tuple<t, a2, a3, a4, a5, a6>, a1>.Error)allValues).item) : f.Invoke(((Result<Tuple<t, a2, a3, a4, a5, a6>, a1>.Ok)allValues).item);
            }
        }
    }
}
