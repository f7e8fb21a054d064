using System;
using System.Text.RegularExpressions;
using FParsec;
using Microsoft.FSharp.Core;

namespace Elvera.Debuggin.LogSearchingDialect
{
    public static partial class QueryParser
    {
        internal sealed partial class RegexParser
        {
            public override FSharpFunc<CharStream<Unit>, Reply<Regex>> Invoke(string pattern)
            {
                try
                {
                    return Primitives.preturn<Regex, Unit>(new Regex(pattern));
                }
                catch (ArgumentException e)
                {
                    return Primitives.fail<Regex, Unit>(e.Message);
                }
            }
        }
    }
}
