/*
 * Exposes Stream.CopyToAsync as an F# async workflow.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using static Microsoft.FSharp.Core.ExtraTopLevelOperators;

namespace Elvera.Batteries {
  [Serializable]
  [CompilationMapping(SourceConstructFlags.ObjectType)]
  public class StreamEx {
    /// <summary>
    /// Because of Delay, the copy starts only when the returned async is run, and each run calls
    /// CopyToAsync again; neither stream is disposed.
    /// </summary>
    public static FSharpAsync<Unit> AsyncCopyTo(Stream from, Stream output) {
      return DefaultAsyncBuilder
        .Delay(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(
          _ => FSharpAsync.AwaitTask(from.CopyToAsync(output))));
    }
  }
}
