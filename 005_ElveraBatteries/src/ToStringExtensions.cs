/*
 * Formats numbers with the invariant culture, so the text does not depend on the current culture;
 * for example, 1.5 always becomes "1.5" and never "1,5".
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;

namespace Elvera.Batteries {
  using System.Globalization;

  [CompilationMapping(SourceConstructFlags.ObjectType)]
  [Serializable]
  public class ToStringExtensions {
    public static string ToStringInvariant(int @this) {
      return @this.ToString(CultureInfo.InvariantCulture);
    }

    public static string ToStringInvariant(long @this) {
      return @this.ToString(CultureInfo.InvariantCulture);
    }

    public static string ToStringInvariant(double @this) {
      return @this.ToString(CultureInfo.InvariantCulture);
    }
  }
}
