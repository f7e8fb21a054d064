/*
 * Provides a string splitter, a null-aware case-insensitive comparison and an eight-value tuple
 * builder, in modules marked to open automatically with this namespace.
 */
namespace Elvera.Batteries
{
    using Microsoft.FSharp.Core;
    using System;

    [AutoOpen]
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class StringEx
    {
        /// <summary>
        /// Splits s into its first n characters and the rest, so n=2 on "hello" gives ("he","llo");
        /// n outside 0..length makes Substring throw.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1 })]
        [CompilationSourceName("splitAt")]
        public static Tuple<string, string> SplitAt(int n, string s) => (((s == "") && (n == 0)) ? new Tuple<string, string>("", "") : new Tuple<string, string>(s.Substring(0, n), s.Substring(n)));

        /// <summary>
        /// Compares with invariant-culture case folding; a null x matches only a null y.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1 })]
        [CompilationSourceName("compareIgnoreCase")]
        public static bool CompareIgnoreCase(string x, string y) => ((x != null) ? x.Equals(y, StringComparison.InvariantCultureIgnoreCase) : (y == null));
    }
 
    [AutoOpen]
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Base
    {
        /// <summary>
        /// The eighth value goes into a one-item Tuple placed as the Rest slot, the nesting .NET
        /// uses for tuples longer than seven.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1, 1, 1, 1, 1, 1, 1 })]
        public static Tuple<a, b, c, d, e, f, g, Tuple<h>> tuple8<a, b, c, d, e, f, g, h>(a i, b j, c k, d m, e n, f o, g p, h q) => new Tuple<a, b, c, d, e, f, g, Tuple<h>>(i, j, k, m, n, o, p, new Tuple<h>(q));
    }
}
