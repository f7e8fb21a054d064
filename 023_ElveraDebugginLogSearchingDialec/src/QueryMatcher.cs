/*
 * Evaluates parsed log-search queries against single lines of text. matchQuery tests a line
 * against its condition tree through matchCondition. When the query carries a selector, it then
 * reshapes the passing line with applySelector. matchCondition walks And/Or chains in a loop and
 * recurses for left operands and Not, so the left side is tested first and the right side only
 * when needed. The nested sealed classes are stateless function objects, each with a shared
 * Instance, that feed character escaping and regex group extraction into F# sequence functions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;


namespace Elvera.Debuggin.LogSearchingDialect
{
  [CompilationMapping(SourceConstructFlags.Module)]
  public static partial class QueryMatcher
  {
    /// <summary>
    /// Returns whether s satisfies the condition tree. A plain search is a case-sensitive ordinal
    /// substring test. A regex search is an unanchored IsMatch, so the pattern may match anywhere
    /// in the line.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static bool matchCondition(Query.Condition condition, string s)
    {
      // The loop stands in for recursion on the right operand of And and Or: that operand becomes
      // the new condition and is examined on the next pass.
      while (true)
      {
        var current = condition;

        if ((current is Query.Condition.Search))
        {
          var search = ((Query.Condition.Search) current).Item;

          if (search is Query.SearchType.SearchPlain)
          {
            var plain = ((Query.SearchType.SearchPlain) search).Item;
            return s.Contains(plain);
          }
      
          var p = ((Query.SearchType.SearchRegex) search).Item;
          return p.IsMatch(s);
        }

        if ((current is Query.Condition.Fuzzy))
        {  
          var fuzzy = ((Query.Condition.Fuzzy) current).Item;

          // Joins the escaped characters with ".*" as separator, so "abc" becomes "a.*b.*c" and
          // matches any line holding a, b and c in that order with anything between them. An empty
          // fuzzy text gives an empty pattern, which matches every line.
          var regexp =
            StringModule.Concat(
              ".*",
              SeqModule.Map(
                QueryMatcher.EscapeText.Instance,
                fuzzy.ToCharArray().Select(str => str.ToString())));
          return Regex.Matches(s, regexp).Count > 0;
        }
      
        if((current is Query.Condition.Not))
        {
          var inner = ((Query.Condition.Not) current).Item;
          return !(matchCondition(inner, s));
        }
      
        if ((current is Query.Condition.And))
        {
          var andRight = ((Query.Condition.And) current).item2;
          var andLeft = ((Query.Condition.And) current).item1;

          // If the left side fails, the right side is never evaluated; if it holds, the And result
          // is simply the right side's result.
          if (matchCondition(andLeft, s))
          {
            condition = andRight;
            continue;
          }
          return false;
        }
      
        // Any case not handled above is taken to be Or. A true left side ends the loop with true;
        // otherwise the right side alone decides.
        var orRight = ((Query.Condition.Or) current).item2;
        var orLeft = ((Query.Condition.Or) current).item1;
        if (matchCondition(orLeft, s)) break;
        condition = orRight;
      }
      return true;
    } 

    /// <summary>
    /// Returns Some of the text to show when the line matches, and null (F#'s None) when it does
    /// not. A simple query shows the line unchanged.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static FSharpOption<string> matchQuery(Query.SearchQuery query, string item)
    {
      if ((query is Query.SearchQuery.QueryWithSelector))
      {
        var selector = ((Query.SearchQuery.QueryWithSelector) query).Item2;
        var condition = ((Query.SearchQuery.QueryWithSelector) query).Item1;

        return matchCondition(condition, item)
          ? FSharpOption<string>.Some(applySelector(selector, item))
          : null;
      }
      var simpleCondition = ((Query.SearchQuery.SimpleQuery) query).Item;

      return matchCondition(simpleCondition, item)
        ? FSharpOption<string>.Some(item)
        : null;
    }
    /// <summary>
    /// Shows a matched line as the selector's format, {0} being the whole match of its regex and
    /// {1}, {2}... its groups. A line that the selector's regex does not match is shown as it is.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static string applySelector(Query.Selector selector, string item)
    {
      // RegexSelector is the only selector case this method reads; Item1 is the pattern and Item2
      // the format.
      var regexSelector = (Query.Selector.RegexSelector) selector;
      var match = regexSelector.Item1.Match(item);
      if (!match.Success)
      {
        return item;
      }

      // Group 0 is the whole match, so pattern "id=(\d+)" on "x id=42" gives ["id=42", "42"] and
      // format "{1}" yields "42". A format index past the last group makes string.Format throw
      // FormatException. A group that took no part gives an empty string.
      var groups = SeqModule.ToArray(
        SeqModule.Map(
          GroupValue.Instance,
          Microsoft.FSharp.Core.CompilerServices.RuntimeHelpers.EnumerateFromFunctions(
            new QueryMatcher.GroupsEnumerator(match.Groups),
            QueryMatcher.MoveNextGroup.Instance,
            QueryMatcher.CurrentGroup.Instance)));
      return string.Format(regexSelector.Item2, groups);
    }
    /// <summary>
    /// Maps a regex group to its captured text, typed as object so the results can go straight into
    /// the string.Format argument array.
    /// </summary>
    [Serializable]
    internal sealed class GroupValue : FSharpFunc<Group, object>
    {
      [DebuggerNonUserCode]
      internal GroupValue()
      {
      }
      public override object Invoke(Group group)
      {
        return group.Value;
      }

      internal static readonly GroupValue Instance = new GroupValue();
    }
    /// <summary>
    /// Escapes one character at a time, so characters such as "." or "(" in fuzzy text are matched
    /// literally.
    /// </summary>
    [Serializable]
    internal sealed class EscapeText : FSharpFunc<string, string>
    {
      [DebuggerNonUserCode]
      internal EscapeText()
      {
      }
      public override string Invoke(string str)
      {
        return Regex.Escape(str);
      }

      internal static readonly EscapeText Instance = new EscapeText();
    }
    /// <summary>
    /// Holds the group collection of one match and hands out a new enumerator each time the
    /// sequence is enumerated. Together with MoveNextGroup and CurrentGroup, it turns the
    /// non-generic GroupCollection into a sequence of Group in index order.
    /// </summary>
    [Serializable]
    internal sealed class GroupsEnumerator : FSharpFunc<Unit, IEnumerator>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public GroupCollection inputSequence;
      [DebuggerNonUserCode]
      internal GroupsEnumerator(GroupCollection inputSequence)
      {
        this.inputSequence = inputSequence;
      }
      public override IEnumerator Invoke(Unit unitVar)
      {
        return inputSequence.GetEnumerator();
      }
    }
    /// <summary>
    /// Advances the group enumerator; false ends the sequence.
    /// </summary>
    [Serializable]
    internal sealed class MoveNextGroup : FSharpFunc<IEnumerator, bool>
    {
      [DebuggerNonUserCode]
      internal MoveNextGroup()
      {
      }
      public override bool Invoke(IEnumerator enumerator)
      {
        return enumerator.MoveNext();
      }

      internal static readonly MoveNextGroup Instance = new MoveNextGroup();
    }
    /// <summary>
    /// Casts the enumerator's current item to Group, which is what a GroupCollection enumerator
    /// yields.
    /// </summary>
    [Serializable]
    internal sealed class CurrentGroup : FSharpFunc<IEnumerator, Group>
    {
      [DebuggerNonUserCode]
      internal CurrentGroup()
      {
      }
      public override Group Invoke(IEnumerator enumerator)
      {
        return (Group)enumerator.Current;
      }

      internal static readonly CurrentGroup Instance = new CurrentGroup();
    }
  }
}
