using System;
using System.Text.RegularExpressions;
using FParsec;
using Microsoft.FSharp.Core;
using Elvera.Debuggin.LogSearchingDialect;
using P = Elvera.Debuggin.LogSearchingDialect.QueryParser;

namespace a.f.Debuggin.LogSearchingDialect
{
    /// <summary>
    /// The values of the QueryParser module, built in order once: the grammar of the log query
    /// dialect (":search", ":fuzzy", ":not", ":and"/":or", parentheses, ":view").
    /// </summary>
    internal static class QueryParser
    {
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<string>> av;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Regex>> aw;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> ax;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> ay;
        internal static readonly Tuple<FSharpFunc<CharStream<Unit>, Reply<Query.Condition>>, FSharpRef<FSharpFunc<CharStream<Unit>, Reply<Query.Condition>>>> az;
        internal static readonly FSharpRef<FSharpFunc<CharStream<Unit>, Reply<Query.Condition>>> ba;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> bb;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> bc;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> bd;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> be;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> bf;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Query.Selector>> bg;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Query.SearchQuery>> bh;

        static QueryParser()
        {
            // "text": no escape for a quote inside; the lookahead leaves the closing quote to between.
            av = Primitives.between(CharParsers.pstring<Unit>("\""), CharParsers.pstring<Unit>("\""), CharParsers.manyCharsTill(CharParsers.anyChar<Unit>(), Primitives.lookAhead(CharParsers.pstring<Unit>("\""))));
            // /regex/: an invalid pattern is a parse failure (RegexParser), not an exception.
            aw = Primitives.op_GreaterGreaterEquals(Primitives.between(CharParsers.pstring<Unit>("/"), CharParsers.pstring<Unit>("/"), CharParsers.manyCharsTill(CharParsers.anyChar<Unit>(), Primitives.lookAhead(CharParsers.pstring<Unit>("/")))), P.RegexParser.Instance);
            ax = Primitives.op_GreaterGreaterDot(Primitives.op_GreaterGreaterDot(CharParsers.pstring<Unit>(":search"), CharParsers.spaces<Unit>()), Primitives.op_BarGreaterGreater(Primitives.op_LessBarGreater(Primitives.attempt(Primitives.op_BarGreaterGreater(av, P.ToSearchPlain.Instance)), Primitives.op_BarGreaterGreater(aw, P.ToSearchRegex.Instance)), P.ToSearch.Instance));
            ay = Primitives.op_BarGreaterGreater(Primitives.op_GreaterGreaterDot(Primitives.op_GreaterGreaterDot(CharParsers.pstring<Unit>(":fuzzy"), CharParsers.spaces<Unit>()), av), P.ToFuzzy.Instance);
            az = Primitives.createParserForwardedToRef<Query.Condition, Unit>();
            ba = az.Item2;
            bb = az.Item1;
            bc = Primitives.op_BarGreaterGreater(Primitives.op_GreaterGreaterDot(Primitives.op_GreaterGreaterDot(CharParsers.pstring<Unit>(":not"), CharParsers.spaces<Unit>()), bb), P.ToNot.Instance);
            bd = Primitives.between(Primitives.op_DotGreaterGreater(CharParsers.pstring<Unit>("("), CharParsers.spaces<Unit>()), Primitives.op_DotGreaterGreater(CharParsers.pstring<Unit>(")"), CharParsers.spaces<Unit>()), bb);
            // The right operand is a whole condition: chains associate to the right, with no precedence.
            be = Primitives.pipe3(Primitives.op_LessBarGreater(Primitives.op_LessBarGreater(Primitives.op_LessBarGreater(bd, ax), ay), bc), Primitives.op_DotGreaterGreater(Primitives.op_GreaterGreaterDot(CharParsers.spaces<Unit>(), Primitives.op_LessBarGreater(CharParsers.pstring<Unit>(":and"), CharParsers.pstring<Unit>(":or"))), CharParsers.spaces<Unit>()), bb, P.CombineConditions.Instance);
            // attempt rewinds when no operator follows the left operand, so the single forms get their turn.
            bf = Primitives.choice(new[] { Primitives.attempt(be), bd, ax, ay, bc });
            ba.contents = P.InvokeConditionImpl.Instance;
            bg = Primitives.pipe2(Primitives.op_GreaterGreaterDot(Primitives.op_GreaterGreaterDot(CharParsers.pstring<Unit>(":view"), CharParsers.spaces<Unit>()), aw), Primitives.op_GreaterGreaterDot(CharParsers.spaces<Unit>(), av), P.ToRegexSelector.Instance);
            bh = Primitives.pipe2(Primitives.op_DotGreaterGreater(bb, CharParsers.spaces<Unit>()), Primitives.opt(bg), P.ToQuery.Instance);
        }
    }
}
