/*
 * Exposes the parsers of the log-search dialect, built with FParsec, together with function
 * objects that turn parsed pieces into Query values. Each property returns the parser kept in
 * StartupCode.QueryParser, so every parser is built once and shared. The nested classes do three
 * jobs. They map strings and regexes to SearchType and Condition cases, fold a left condition, an
 * operator word and a right condition into And or Or, and pair a condition with an optional
 * selector into the SearchQuery that QueryMatcher.matchQuery consumes. InvokeConditionImpl and the
 * pConditionForward pair let the condition grammar refer to itself.
 */
using FParsec;
using System;
using System.CodeDom;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Elvera.Debuggin.LogSearchingDialect
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static partial class QueryParser
    {
        /// <summary>
        /// Parser whose result is a string.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Value)]
       internal static FSharpFunc<CharStream<Unit>, Reply<string>> stringBetweenQuotes => StartupCode.QueryParser.stringBetweenQuotes;

        /// <summary>
        /// Parser whose result is a compiled Regex, the type that SearchRegex and RegexSelector
        /// hold.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Value)]
        internal static FSharpFunc<CharStream<Unit>, Reply<Regex>> regexBetweenSlashes => StartupCode.QueryParser.regexBetweenSlashes;

        /// <summary>
        /// Public parser whose result is a Condition.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Value)]
        public static FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> pSearch => StartupCode.QueryParser.pSearch;

        [CompilationMapping(SourceConstructFlags.Value)]
        internal static FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> pFuzzy => StartupCode.QueryParser.pFuzzy;

        /// <summary>
        /// Pair in the shape FParsec's createParserForwardedToRef returns: a parser that looks up
        /// the reference cell each time it runs, plus the cell itself. Rules that nest conditions
        /// can use the first element before the full condition grammar exists.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Value)]
       internal static Tuple<FSharpFunc<CharStream<Unit>, Reply<Query.Condition>>, FSharpRef<FSharpFunc<CharStream<Unit>, Reply<Query.Condition>>>> pConditionForward => StartupCode.QueryParser.pConditionForward;

        /// <summary>
        /// The cell must hold the real condition parser before any parse runs through the
        /// forwarding parser; until it is set, that parser has nothing useful to call.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Value)]
        public static FSharpRef<FSharpFunc<CharStream<Unit>, Reply<Query.Condition>>> pConditionRef => StartupCode.QueryParser.pConditionRef;

        [CompilationMapping(SourceConstructFlags.Value)]
        internal static FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> pCondition => StartupCode.QueryParser.pCondition;

        [CompilationMapping(SourceConstructFlags.Value)]
        internal static FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> pNot => StartupCode.QueryParser.pNot;

        [CompilationMapping(SourceConstructFlags.Value)]
        internal static FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> pParens => StartupCode.QueryParser.pParens;

        [CompilationMapping(SourceConstructFlags.Value)]
        internal static FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> pAndOr => StartupCode.QueryParser.pAndOr;
        [CompilationMapping(SourceConstructFlags.Value)]
        internal static FSharpFunc<CharStream<Unit>, Reply<Query.Condition>> pConditionImpl => StartupCode.QueryParser.pConditionImpl;

        /// <summary>
        /// Parser whose result is a Selector, the RegexSelector case that applySelector expects.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Value)]
        internal static FSharpFunc<CharStream<Unit>, Reply<Query.Selector>> pSelector => StartupCode.QueryParser.pSelector;

        /// <summary>
        /// Top-level parser whose result is the SearchQuery that matchQuery evaluates.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Value)]
        internal static FSharpFunc<CharStream<Unit>, Reply<Query.SearchQuery>> pQuery => StartupCode.QueryParser.pQuery;
        [Serializable]
        internal sealed partial class RegexParser : FSharpFunc<String, FSharpFunc<CharStream<Unit>, Reply<Regex>>>
        {
            [DebuggerNonUserCode]
            internal RegexParser()
            {
            }

            /// <summary>
            /// Shared instance of a function that takes a string and returns a parser producing a
            /// Regex.
            /// </summary>
            internal static readonly RegexParser Instance = new RegexParser();
        }

        /// <summary>
        /// Wraps raw text as a plain substring search, which matchCondition tests with
        /// string.Contains.
        /// </summary>
        [Serializable]
        internal sealed class ToSearchPlain : FSharpFunc<string, Query.SearchType>
        {
            [DebuggerNonUserCode]
            internal ToSearchPlain()
            {
            }
            public override Query.SearchType Invoke(string Item)
            {
                return Query.SearchType.NewSearchPlain(Item);
            }

            internal static readonly ToSearchPlain Instance = new ToSearchPlain();
        }
        /// <summary>
        /// Wraps a compiled Regex as a regex search; the stored Regex object is then used for every
        /// line it is tested against.
        /// </summary>
        [Serializable]
        internal sealed class ToSearchRegex : FSharpFunc<Regex, Query.SearchType>
        {
            [DebuggerNonUserCode]
            internal ToSearchRegex()
            {
            }
            public override Query.SearchType Invoke(Regex Item)
            {
                return Query.SearchType.NewSearchRegex(Item);
            }

            internal static readonly ToSearchRegex Instance = new ToSearchRegex();
        }
        /// <summary>
        /// Lifts either search kind into a Condition, so plain and regex searches share one Search
        /// case.
        /// </summary>
        [Serializable]
        internal sealed class ToSearch : FSharpFunc<Query.SearchType, Query.Condition>
        {
            [DebuggerNonUserCode]
            internal ToSearch()
            {
            }
            public override Query.Condition Invoke(Query.SearchType Item)
            {
                return Query.Condition.NewSearch(Item);
            }

            internal static readonly ToSearch Instance = new ToSearch();
        }
        /// <summary>
        /// Wraps text for fuzzy matching. The raw text is kept and only turned into a pattern at
        /// match time, inside matchCondition.
        /// </summary>
        [Serializable]
        internal sealed class ToFuzzy : FSharpFunc<string, Query.Condition>
        {
            [DebuggerNonUserCode]
            internal ToFuzzy()
            {
            }
            public override Query.Condition Invoke(string Item)
            {
                return Query.Condition.NewFuzzy(Item);
            }

            internal static readonly ToFuzzy Instance = new ToFuzzy();
        }
        /// <summary>
        /// Negates a parsed condition; matchCondition evaluates the inner condition recursively and
        /// inverts its result.
        /// </summary>
        [Serializable]
        internal sealed class ToNot : FSharpFunc<Query.Condition, Query.Condition>
        {
            [DebuggerNonUserCode]
            internal ToNot()
            {
            }
            public override Query.Condition Invoke(Query.Condition Item)
            {
                return Query.Condition.NewNot(Item);
            }

            internal static readonly ToNot Instance = new ToNot();
        }
        /// <summary>
        /// Folds a left operand, an operator word and a right operand into one condition. Operator
        /// words are compared ordinally and case-sensitively, so only ":and" and ":or" exactly are
        /// accepted, and any other word throws. Operand order is kept, which matters because
        /// matchCondition evaluates the left side first and may skip the right.
        /// </summary>
        [Serializable]
        internal sealed class CombineConditions : OptimizedClosures.FSharpFunc<Query.Condition, string, Query.Condition, Query.Condition>
        {
            [DebuggerNonUserCode]
            internal CombineConditions()
            {
            }
            public override Query.Condition Invoke(Query.Condition left, string op, Query.Condition right)
            {
                if (string.Equals(op, ":and"))
                {
                    return Query.Condition.NewAnd(left, right);
                }

                if (string.Equals(op, ":or"))
                {
                    return Query.Condition.NewOr(left, right);
                }

                throw new Exception("Unexpected operator");
            }

            internal static readonly CombineConditions Instance = new CombineConditions();
        }
        /// <summary>
        /// Forwards to pConditionImpl by reading the property on every call rather than capturing
        /// it. It can therefore be created before pConditionImpl has its value and still reach it
        /// later.
        /// </summary>
        [Serializable]
        internal sealed class InvokeConditionImpl : FSharpFunc<CharStream<Unit>, Reply<Query.Condition>>
        {
            [DebuggerNonUserCode]
            internal InvokeConditionImpl()
            {
            }
            public override Reply<Query.Condition> Invoke(CharStream<Unit> arg10)
            {
                return pConditionImpl.Invoke(arg10);
            }

            internal static readonly InvokeConditionImpl Instance = new InvokeConditionImpl();
        }

        /// <summary>
        /// Pairs the selector regex with its format string; applySelector reads them back as Item1
        /// and Item2.
        /// </summary>
        [Serializable]
        internal sealed class ToRegexSelector : OptimizedClosures.FSharpFunc<Regex, string, Query.Selector>
        {
            [DebuggerNonUserCode]
            internal ToRegexSelector()
            {
            }
            public override Query.Selector Invoke(Regex pattern, string format)
            {
                return Query.Selector.NewRegexSelector(pattern, format);
            }
            internal static readonly ToRegexSelector Instance = new ToRegexSelector();
        }

        /// <summary>
        /// A missing selector (null, F#'s None) gives a SimpleQuery; a present one gives a
        /// QueryWithSelector with the condition first. These are the two branches matchQuery
        /// handles.
        /// </summary>
        [Serializable]
        internal sealed class ToQuery : OptimizedClosures.FSharpFunc<Query.Condition, FSharpOption<Query.Selector>, Query.SearchQuery>
        {
            [DebuggerNonUserCode]
            internal ToQuery()
            {
            }
            public override Query.SearchQuery Invoke(Query.Condition condition, FSharpOption<Query.Selector> selectorOpt)
            {
                return selectorOpt == null
                    ? Query.SearchQuery.NewSimpleQuery(condition)
                    : Query.SearchQuery.NewQueryWithSelector(condition, selectorOpt.Value);
            }
            internal static readonly ToQuery Instance = new ToQuery();
        }
    }
}
