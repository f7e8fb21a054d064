using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.FSharp.Core;

namespace Elvera.Debuggin.LogSearchingDialect
{
  /// <summary>
  /// The log query model: a condition tree over a log line and an optional selector that reshapes
  /// the lines that match (":view /regex/ \"format\"").
  /// </summary>
  [CompilationMapping(SourceConstructFlags.Module)]
  public static class Query
  {
    /// <summary>What :search looks for: the plain text "x" or the regex /x/.</summary>
    [CompilationMapping(SourceConstructFlags.SumType)]
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    public abstract class SearchType
    {
      [DebuggerNonUserCode]
      internal SearchType()
      {
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      public static SearchType NewSearchPlain(string item)
      {
        return new SearchType.SearchPlain(item);
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
      public static SearchType NewSearchRegex(Regex item)
      {
        return new SearchType.SearchRegex(item);
      }

      [Serializable]
      [SpecialName]
      public sealed class SearchPlain : SearchType
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        internal SearchPlain(string item)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public string Item => this.item;
      }

      [Serializable]
      [SpecialName]
      public sealed class SearchRegex : SearchType
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Regex item;

        [DebuggerNonUserCode]
        internal SearchRegex(Regex item)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        public Regex Item => this.item;
      }
    }

    /// <summary>A condition on one log line.</summary>
    [CompilationMapping(SourceConstructFlags.SumType)]
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    public abstract class Condition
    {
      [DebuggerNonUserCode]
      internal Condition()
      {
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      public static Condition NewSearch(SearchType item)
      {
        return new Condition.Search(item);
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
      public static Condition NewFuzzy(string item)
      {
        return new Condition.Fuzzy(item);
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
      public static Condition NewNot(Condition item)
      {
        return new Condition.Not(item);
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
      public static Condition NewAnd(Condition item1, Condition item2)
      {
        return new Condition.And(item1, item2);
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
      public static Condition NewOr(Condition item1, Condition item2)
      {
        return new Condition.Or(item1, item2);
      }

      [Serializable]
      [SpecialName]
      public sealed class Search : Condition
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly SearchType item;

        [DebuggerNonUserCode]
        internal Search(SearchType item)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public SearchType Item => this.item;
      }

      [Serializable]
      [SpecialName]
      public sealed class Fuzzy : Condition
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        internal Fuzzy(string item)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        public string Item => this.item;
      }

      [Serializable]
      [SpecialName]
      public sealed class Not : Condition
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Condition item;

        [DebuggerNonUserCode]
        internal Not(Condition item)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
        public Condition Item => this.item;
      }

      [Serializable]
      [SpecialName]
      public sealed class And : Condition
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Condition item1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Condition item2;

        [DebuggerNonUserCode]
        internal And(Condition item1, Condition item2)
        {
          this.item1 = item1;
          this.item2 = item2;
        }

        [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
        public Condition Item1 => this.item1;
        [CompilationMapping(SourceConstructFlags.Field, 3, 1)]
        public Condition Item2 => this.item2;
      }

      [Serializable]
      [SpecialName]
      public sealed class Or : Condition
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Condition item1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Condition item2;

        [DebuggerNonUserCode]
        internal Or(Condition item1, Condition item2)
        {
          this.item1 = item1;
          this.item2 = item2;
        }

        [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
        public Condition Item1 => this.item1;
        [CompilationMapping(SourceConstructFlags.Field, 4, 1)]
        public Condition Item2 => this.item2;
      }
    }

    /// <summary>":view /regex/ \"format\"": the line is shown as format, {0}, {1}... being the regex groups.</summary>
    [CompilationMapping(SourceConstructFlags.SumType)]
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    public abstract class Selector
    {
      [DebuggerNonUserCode]
      internal Selector()
      {
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      public static Selector NewRegexSelector(Regex item1, string item2)
      {
        return new Selector.RegexSelector(item1, item2);
      }

      [Serializable]
      [SpecialName]
      public sealed class RegexSelector : Selector
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Regex item1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item2;

        [DebuggerNonUserCode]
        internal RegexSelector(Regex item1, string item2)
        {
          this.item1 = item1;
          this.item2 = item2;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public Regex Item1 => this.item1;
        [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
        public string Item2 => this.item2;
      }
    }

    /// <summary>A whole query: a condition, and a selector when :view follows it.</summary>
    [CompilationMapping(SourceConstructFlags.SumType)]
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    public abstract class SearchQuery
    {
      [DebuggerNonUserCode]
      internal SearchQuery()
      {
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      public static SearchQuery NewSimpleQuery(Condition item)
      {
        return new SearchQuery.SimpleQuery(item);
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
      public static SearchQuery NewQueryWithSelector(Condition item1, Selector item2)
      {
        return new SearchQuery.QueryWithSelector(item1, item2);
      }

      [Serializable]
      [SpecialName]
      public sealed class SimpleQuery : SearchQuery
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Condition item;

        [DebuggerNonUserCode]
        internal SimpleQuery(Condition item)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public Condition Item => this.item;
      }

      [Serializable]
      [SpecialName]
      public sealed class QueryWithSelector : SearchQuery
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Condition item1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Selector item2;

        [DebuggerNonUserCode]
        internal QueryWithSelector(Condition item1, Selector item2)
        {
          this.item1 = item1;
          this.item2 = item2;
        }

        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        public Condition Item1 => this.item1;
        [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
        public Selector Item2 => this.item2;
      }
    }
  }
}
