using System;
using System.Runtime.CompilerServices;

namespace Elvera.Batteries
{
  using Microsoft.FSharp.Core;

  [Serializable]
  [CompilationMapping(SourceConstructFlags.ObjectType)]
  public class FSharpOptionEx {
    /// <summary>
    /// Both null and "" give None, which F# represents as null. Whitespace-only strings become
    /// Some.
    /// </summary>
    public static FSharpOption<string> FromString(string x) {
      if (string.IsNullOrEmpty(x))
        return null;
      return FSharpOption<string>.Some(x);
    }
  }
}
