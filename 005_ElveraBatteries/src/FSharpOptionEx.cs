using System;
using System.Runtime.CompilerServices;

namespace Elvera.Batteries
{
  using Microsoft.FSharp.Core;

  [Serializable]
  [CompilationMapping(SourceConstructFlags.ObjectType)]
  public static class FSharpOptionEx {
    /// <summary>
    /// Both null and "" give None, which F# represents as null. Whitespace-only strings become
    /// Some.
    /// </summary>
    public static FSharpOption<string> FromString(string x) {
      if (string.IsNullOrEmpty(x))
        return null;
      return FSharpOption<string>.Some(x);
    }

    /// <summary>
    /// The Some value, or none() for None (null).
    /// </summary>
    public static T TryGetSome<T>(this FSharpOption<T> option, Func<T> none) {
      return option != null ? option.Value : none();
    }

    /// <summary>
    /// Some for a value, None for null.
    /// </summary>
    public static FSharpOption<T> ToFSharpOption<T>(this T x) where T : class {
      return x != null ? FSharpOption<T>.Some(x) : null;
    }
  }
}
