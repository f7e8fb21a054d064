using System.Reflection;
using Elvera.Debuggin.LogSearchingDialect;
using FParsec;
using Microsoft.FSharp.Core;
using Xunit;

namespace Elvera.Tests.LogQuery
{
    public class LogQueryTests
    {
        private static CharParsers.ParserResult<Query.SearchQuery, Unit> Parse(string text)
        {
            var pQuery = (FSharpFunc<CharStream<Unit>, Reply<Query.SearchQuery>>)typeof(QueryParser)
                .GetProperty("pQuery", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            return CharParsers.run(pQuery, text);
        }

        private static string Match(string query, string line)
        {
            var result = Parse(query);
            Assert.True(result.IsSuccess, result.ToString());
            return QueryMatcher.matchQuery(((CharParsers.ParserResult<Query.SearchQuery, Unit>.Success)result).Item1, line)?.Value;
        }

        [Fact]
        public void QueriesParseAndMatchLogLines()
        {
            Assert.Equal("an error here", Match(":search \"error\"", "an error here"));
            Assert.Null(Match(":search \"error\"", "all fine"));
            Assert.NotNull(Match(":search /err\\d+/", "code err42"));
            Assert.Null(Match(":search /err\\d+/", "code err"));
            Assert.Null(Match(":not :search \"debug\"", "a debug line"));
            Assert.NotNull(Match(":not :search \"debug\"", "an info line"));
            Assert.NotNull(Match(":search \"a\" :and :search \"b\"", "a and b"));
            Assert.Null(Match(":search \"a\" :and :search \"c\"", "a and b"));
            Assert.NotNull(Match("(:search \"x\" :or :search \"b\")", "a and b"));
            Assert.Null(Match(":search \"x\" :or :search \"y\"", "a and b"));
            Assert.Equal("took 12", Match(":search \"took\" :view /took (\\d+) ms/ \"took {1}\"", "request took 12 ms"));
            Assert.Null(Match(":search \"took\" :view /took (\\d+) ms/ \"took {1}\"", "request failed"));
        }

        [Fact]
        public void InvalidRegexOrUnknownKeywordFailsToParse()
        {
            Assert.False(Parse(":search /(/").IsSuccess);
            Assert.False(Parse(":find \"x\"").IsSuccess);
        }
    }
}
