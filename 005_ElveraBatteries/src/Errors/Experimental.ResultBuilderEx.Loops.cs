using System.Collections.Generic;
using Microsoft.FSharp.Core;

namespace Elvera.Batteries.Errors
{
    public static partial class Experimental
    {
        public static partial class Result
        {
            public partial class ResultBuilderEx
            {
                public Result<Unit, e> Zero<e>()
                {
                    return Result<Unit, e>.NewOk(null);
                }

                public FSharpFunc<Unit, Result<a, e>> Delay<a, e>(FSharpFunc<Unit, Result<a, e>> f)
                {
                    return f;
                }

                /// <summary>
                /// Runs body while guard holds; the first Error ends the loop and is returned.
                /// </summary>
                public Result<Unit, e> While<b, e>(FSharpFunc<Unit, bool> guard, FSharpFunc<Unit, Result<b, e>> body)
                {
                    while (guard.Invoke(null))
                    {
                        Result<b, e>.Error error = body.Invoke(null) as Result<b, e>.Error;
                        if (error != null)
                            return Result<Unit, e>.NewError(error.item);
                    }
                    return Zero<e>();
                }

                public Result<Unit, e> For<a, b, e>(IEnumerable<a> sequence, FSharpFunc<a, Result<b, e>> f)
                {
                    using (IEnumerator<a> enu = sequence.GetEnumerator())
                    {
                        return ForLoop(this, f, enu);
                    }
                }
            }

            internal sealed partial class ForBodyClosure<b, e, a>
            {
                public override Result<b, e> Invoke(Unit unitVar0)
                {
                    return this.f.Invoke(this.enu.Current);
                }
            }
        }
    }
}
