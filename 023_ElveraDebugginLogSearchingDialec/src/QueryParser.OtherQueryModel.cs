/*
 * Builds, once in the static constructor, an FParsec grammar for log search queries. A query is a
 * condition tree made of :search, :fuzzy, :not, parenthesised groups and :and/:or chains,
 * optionally followed by a :view selector. Quoted strings and slash-delimited regexes are the leaf
 * values. Nested condition parsers refer to pCondition, a forwarder whose target is set only after
 * every alternative exists, so the fields must be assigned in the order shown before query runs.
 */
using System;
using System.Text.RegularExpressions;
using FParsec;
using Microsoft.FSharp.Core;

namespace Elvera.Debuggin.LogSearchingDialect
{
    static class QueryParser
    {
        internal static readonly FSharpFunc<CharStream<Unit>, FParsec.Reply<string>> stringBetweenQuotes;
        internal static readonly FSharpFunc<CharStream<Unit>, FParsec.Reply<Regex>> regexBetweenSlashes;
        internal static readonly FSharpFunc<CharStream<Unit>, FParsec.Reply<Query.Condition>> pSearch;
        internal static readonly FSharpFunc<CharStream<Unit>, FParsec.Reply<Query.Condition>> pFuzzy;
        internal static readonly FSharpFunc<CharStream<Unit>, FParsec.Reply<Query.Condition>> pNot;
        internal static readonly FSharpRef<FSharpFunc<CharStream<Unit>, FParsec.Reply<Query.Condition>>> pConditionRef;
        internal static readonly FSharpFunc<CharStream<Unit>, FParsec.Reply<Query.Condition>> pCondition;
        internal static readonly FSharpFunc<CharStream<Unit>, FParsec.Reply<Query.Condition>> pAndOr;
        internal static readonly FSharpFunc<CharStream<Unit>, FParsec.Reply<Query.Condition>> pParens;
        internal static readonly FSharpFunc<CharStream<Unit>, FParsec.Reply<Query.Condition>> or;
        internal static readonly FSharpFunc<CharStream<Unit>, FParsec.Reply<Query.Selector>> pSelector;
        internal static readonly FSharpFunc<CharStream<Unit>, FParsec.Reply<Query.SearchQuery>> query;

        static QueryParser()
        {
            // Reads up to the next double quote with no escape, so a value cannot contain a quote,
            // and "" yields an empty string.
            stringBetweenQuotes = Primitives.between(CharParsers.pstring<Unit>("\""), CharParsers.pstring<Unit>("\""), CharParsers.manyCharsTill(CharParsers.anyChar<Unit>(), Primitives.lookAhead(CharParsers.pstring<Unit>("\""))));
            // Uses the same delimiting with slashes, then compiles the text. An invalid pattern
            // throws ArgumentException, which becomes a parser failure carrying its message.
            regexBetweenSlashes = Primitives.op_GreaterGreaterEquals(Primitives.between(CharParsers.pstring<Unit>("/"), CharParsers.pstring<Unit>("/"), CharParsers.manyCharsTill(CharParsers.anyChar<Unit>(), Primitives.lookAhead(CharParsers.pstring<Unit>("/")))), FuncConvert.FromFunc<string, FSharpFunc<CharStream<Unit>, Reply<Regex>>>(input =>
            {
                try
                {
                    return Primitives.preturn<Regex, Unit>(new Regex(input));
                }
                catch (ArgumentException e)
                {
                    return Primitives.fail<Regex, Unit>(e.Message);
                }
            }));
            // attempt lets a failed quoted-string parse rewind so the slash form can be tried;
            // both forms produce a Search condition.
            pSearch = Primitives.op_GreaterGreaterDot(Primitives.op_GreaterGreaterDot(CharParsers.pstring<Unit>(":search"), CharParsers.spaces<Unit>()), Primitives.op_BarGreaterGreater(Primitives.op_LessBarGreater(Primitives.attempt(Primitives.op_BarGreaterGreater(stringBetweenQuotes, FuncConvert.FromFunc<string, Query.SearchType>(s => Query.SearchType.NewValue(s)))), Primitives.op_BarGreaterGreater(regexBetweenSlashes, FuncConvert.FromFunc<Regex, Query.SearchType>(r => Query.SearchType.NewRegex(r)))), FuncConvert.FromFunc<Query.SearchType, Query.Condition>(st => Query.Condition.NewSearch(st))));
            // Only the quoted form is accepted here, wrapped as a Value inside Fuzzy.
            pFuzzy = Primitives.op_BarGreaterGreater(Primitives.op_GreaterGreaterDot(Primitives.op_GreaterGreaterDot(CharParsers.pstring<Unit>(":fuzzy"), CharParsers.spaces<Unit>()), stringBetweenQuotes), FuncConvert.FromFunc<string, Query.Condition>(s => Query.Condition.NewFuzzy(Query.SearchType.NewValue(s))));
            // Returns a parser plus the cell it forwards to. pNot, pParens and pAndOr capture
            // pCondition while the cell is still empty, which works because the cell is read only
            // when parsing runs.
            var conditionParser = Primitives.createParserForwardedToRef<Query.Condition, Unit>();
            pConditionRef = conditionParser.Item2;
            pCondition = conditionParser.Item1;
            pNot = Primitives.op_BarGreaterGreater(Primitives.op_GreaterGreaterDot(Primitives.op_GreaterGreaterDot(CharParsers.pstring<Unit>(":not"), CharParsers.spaces<Unit>()), pCondition), FuncConvert.FromFunc<Query.Condition, Query.Condition>(c => Query.Condition.NewNot(c)));
            pParens = Primitives.between(Primitives.op_DotGreaterGreater(CharParsers.pstring<Unit>("("), CharParsers.spaces<Unit>()), Primitives.op_DotGreaterGreater(CharParsers.pstring<Unit>(")"), CharParsers.spaces<Unit>()), pCondition);
            // Right-recursive: the left operand is a single unchained condition and the right is a
            // full condition. So "A :and B :or C" becomes Or(And_, A, Or(Or_, B, C)), grouping
            // rightward with no precedence between the operators.
            pAndOr = Primitives.pipe3(Primitives.op_LessBarGreater(Primitives.op_LessBarGreater(Primitives.op_LessBarGreater(pParens, pSearch), pFuzzy), pNot), Primitives.op_DotGreaterGreater(Primitives.op_GreaterGreaterDot(CharParsers.spaces<Unit>(), Primitives.op_LessBarGreater(CharParsers.pstring<Unit>(":and"), CharParsers.pstring<Unit>(":or"))), CharParsers.spaces<Unit>()), pCondition, FuncConvert.FromFunc<Query.Condition, string, Query.Condition, Query.Condition>((left, orAnd, right) =>
            {
                // pstring matches the keyword case-sensitively, then it is compared against
                // Query.OrOperator.Or; any keyword that does not match maps to And_.
                var orOperator = Query.OrOperator.Or.Equals(orAnd, StringComparison.CurrentCultureIgnoreCase) ? Query.OrOperator.Or_ : Query.OrOperator.And_;
                return Query.Condition.NewOr(orOperator, left, right);
            }));
            // pAndOr consumes its left operand and leading spaces before failing when no operator
            // follows. attempt rewinds that input so the lone-condition alternatives can re-parse
            // the same text.
            or = Primitives.choice(new[] { Primitives.attempt(pAndOr), pParens, pSearch, pFuzzy, pNot });
            // Filling the cell closes the recursion, so every use of pCondition runs this choice.
            pConditionRef.contents = or;
            // Pairs a slash regex key with a quoted value, separated by optional whitespace.
            pSelector = Primitives.pipe2(Primitives.op_GreaterGreaterDot(Primitives.op_GreaterGreaterDot(CharParsers.pstring<Unit>(":view"), CharParsers.spaces<Unit>()), regexBetweenSlashes), Primitives.op_GreaterGreaterDot(CharParsers.spaces<Unit>(), stringBetweenQuotes), FuncConvert.FromFunc<Regex, string, Query.Selector>((key, value) => Query.Selector.NewLogFilter(key, value)));
            // Spaces after the condition are skipped so a selector can follow. opt yields None
            // without :view, but a selector failing after consuming input fails the whole query.
            query = Primitives.pipe2(Primitives.op_DotGreaterGreater(pCondition, CharParsers.spaces<Unit>()), Primitives.opt(pSelector), FuncConvert.FromFunc<Query.Condition, FSharpOption<Query.Selector>, Query.SearchQuery>((condition, selector) => Query.SearchQuery.NewQuery(condition, selector)));
        }
    }
}
