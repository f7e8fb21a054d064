/*
 * Converts values of an F# union type to and from their case names using F# reflection.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

using Microsoft.FSharp.Core;
using Microsoft.FSharp.Reflection;

namespace Elvera.Batteries
{
  using Microsoft.FSharp.Collections;

  [AutoOpen]
  [CompilationMapping(SourceConstructFlags.Module)]
  public static class Union
  {
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class UnionExt
    {
      /// <summary>
      /// Returns only the case name and drops any fields the case carries, so different values of
      /// the same case give the same string.
      /// </summary>
      public static string toString<U>(U x)
      {
        var caseInfo = FSharpValue.GetUnionFields(x, typeof(U), null);
        return caseInfo.Item1.Name;
      }

      /// <summary>
      /// Matches case names exactly and case-sensitively; anything other than exactly one match
      /// returns None (null). The case is built with no field values, so this only fits cases that
      /// carry no fields.
      /// </summary>
      public static FSharpOption<U> fromString<U>(string s)
      {
        var cases = ArrayModule.Filter(
                      FSharpFunc<UnionCaseInfo, bool>.FromConverter(
                        unionCase => string.Equals(unionCase.Name, s)),
                      FSharpType.GetUnionCases(typeof(U), null));
        if (cases == null || cases.Length != 1)
          return null;

        var @case = cases[0];
        var result = FSharpValue.MakeUnion(@case, new object[] { }, null);
        return
          FSharpOption<U>.Some(
            LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<U>(result));
      }
    }
  }
}
