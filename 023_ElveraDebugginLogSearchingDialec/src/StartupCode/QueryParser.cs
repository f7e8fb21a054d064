/*
 * Builds the log query grammar as FParsec combinators in a static constructor, so each parser is
 * built only after every parser it uses exists. Conditions nest, so pCondition is first created as
 * a forwarded parser backed by pConditionRef. pNot, pParens and pAndOr are built on that forwarded
 * parser, and the ref is filled only once pConditionImpl exists. pQuery is the entry point: a
 * condition, then an optional view selector. Function objects from the QueryParser module turn the
 * parsed text into Query values.
 */
using System;
using System.Text.RegularExpressions;
using FParsec;
using Microsoft.FSharp.Core;
using Elvera.Debuggin.LogSearchingDialect;
using P = Elvera.Debuggin.LogSearchingDialect.QueryParser;

namespace Elvera.Debuggin.LogSearchingDialect.StartupCode
{
    /// <summary>
    /// The values of the QueryParser module, built in order once: the grammar of the log query
    /// dialect (":search", ":fuzzy", ":not", ":and"/":or", parentheses, ":view").
    /// </summary>
    internal static class QueryParser
    {
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<string>> stringBetweenQuotes;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Regex>> regexBetweenSlashes;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> pSearch;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> pFuzzy;
        /// <summary>
        /// Item1 is the parser other rules call, and Item2 is the mutable cell it reads its real
        /// parser from at run time.
        /// </summary>
        internal static readonly Tuple<FSharpFunc<CharStream<Unit>, Reply<Query.Condition>>, FSharpRef<FSharpFunc<CharStream<Unit>, Reply<Query.Condition>>>> pConditionForward;
        internal static readonly FSharpRef<FSharpFunc<CharStream<Unit>, Reply<Query.Condition>>> pConditionRef;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> pCondition;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> pNot;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> pParens;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> pAndOr;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> pConditionImpl;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Query.Selector>> pSelector;
        internal static readonly FSharpFunc<CharStream<Unit>, Reply<Query.SearchQuery>> pQuery;

        static QueryParser()
        {
            // "text": no escape for a quote inside; the lookahead leaves the closing quote to between.
            stringBetweenQuotes = Primitives.between(CharParsers.pstring<Unit>("\""), CharParsers.pstring<Unit>("\""), CharParsers.manyCharsTill(CharParsers.anyChar<Unit>(), Primitives.lookAhead(CharParsers.pstring<Unit>("\""))));
            // /regex/: an invalid pattern is a parse failure (RegexParser), not an exception.
            regexBetweenSlashes = Primitives.op_GreaterGreaterEquals(Primitives.between(CharParsers.pstring<Unit>("/"), CharParsers.pstring<Unit>("/"), CharParsers.manyCharsTill(CharParsers.anyChar<Unit>(), Primitives.lookAhead(CharParsers.pstring<Unit>("/")))), P.RegexParser.Instance);
            // After ":search" the pattern may be quoted text (plain search) or slashes (regex
            // search), and ToSearch wraps either one. spaces also accepts zero whitespace, so
            // `:search"a"` parses too. attempt rewinds a quoted branch that fails after consuming
            // input, such as an unterminated quote, so <|> can still try the slash form.
            pSearch = Primitives.op_GreaterGreaterDot(Primitives.op_GreaterGreaterDot(CharParsers.pstring<Unit>(":search"), CharParsers.spaces<Unit>()), Primitives.op_BarGreaterGreater(Primitives.op_LessBarGreater(Primitives.attempt(Primitives.op_BarGreaterGreater(stringBetweenQuotes, P.ToSearchPlain.Instance)), Primitives.op_BarGreaterGreater(regexBetweenSlashes, P.ToSearchRegex.Instance)), P.ToSearch.Instance));
            // Unlike :search, a fuzzy match takes only quoted text, not a regex.
            pFuzzy = Primitives.op_BarGreaterGreater(Primitives.op_GreaterGreaterDot(Primitives.op_GreaterGreaterDot(CharParsers.pstring<Unit>(":fuzzy"), CharParsers.spaces<Unit>()), stringBetweenQuotes), P.ToFuzzy.Instance);
            pConditionForward = Primitives.createParserForwardedToRef<Query.Condition, Unit>();
            pConditionRef = pConditionForward.Item2;
            pCondition = pConditionForward.Item1;
            // The operand is a full condition, tried with and/or first, so `:not :search "a" :and
            // :search "b"` negates the whole conjunction, not just "a".
            pNot = Primitives.op_BarGreaterGreater(Primitives.op_GreaterGreaterDot(Primitives.op_GreaterGreaterDot(CharParsers.pstring<Unit>(":not"), CharParsers.spaces<Unit>()), pCondition), P.ToNot.Instance);
            // Whitespace is skipped after each bracket but not before the closing one.
            pParens = Primitives.between(Primitives.op_DotGreaterGreater(CharParsers.pstring<Unit>("("), CharParsers.spaces<Unit>()), Primitives.op_DotGreaterGreater(CharParsers.pstring<Unit>(")"), CharParsers.spaces<Unit>()), pCondition);
            // The right operand is a whole condition: chains associate to the right, with no precedence.
            pAndOr = Primitives.pipe3(Primitives.op_LessBarGreater(Primitives.op_LessBarGreater(Primitives.op_LessBarGreater(pParens, pSearch), pFuzzy), pNot), Primitives.op_DotGreaterGreater(Primitives.op_GreaterGreaterDot(CharParsers.spaces<Unit>(), Primitives.op_LessBarGreater(CharParsers.pstring<Unit>(":and"), CharParsers.pstring<Unit>(":or"))), CharParsers.spaces<Unit>()), pCondition, P.CombineConditions.Instance);
            // attempt rewinds when no operator follows the left operand, so the single forms get their turn.
            pConditionImpl = Primitives.choice(new[] { Primitives.attempt(pAndOr), pParens, pSearch, pFuzzy, pNot });
            // This assignment must follow pConditionImpl's construction. Until it runs, the
            // forwarded parser has no real target. The static constructor finishes before any
            // field is read, so callers never see that state.
            pConditionRef.contents = P.InvokeConditionImpl.Instance;
            // The selector is `:view /regex/ "text"`, and ToRegexSelector combines the compiled
            // regex with the quoted string.
            pSelector = Primitives.pipe2(Primitives.op_GreaterGreaterDot(Primitives.op_GreaterGreaterDot(CharParsers.pstring<Unit>(":view"), CharParsers.spaces<Unit>()), regexBetweenSlashes), Primitives.op_GreaterGreaterDot(CharParsers.spaces<Unit>(), stringBetweenQuotes), P.ToRegexSelector.Instance);
            // Trailing whitespace after the condition is consumed, so the optional `:view` may
            // follow it. Without a selector, ToQuery gets None.
            pQuery = Primitives.pipe2(Primitives.op_DotGreaterGreater(pCondition, CharParsers.spaces<Unit>()), Primitives.opt(pSelector), P.ToQuery.Instance);
        }
    }
}
