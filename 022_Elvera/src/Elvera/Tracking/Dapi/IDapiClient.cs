/*
 * Declares a disposable client contract with one operation, Ping, which the F# attribute marks as
 * taking its two strings in curried form.
 */
namespace Elvera.Tracking.Dapi {
using Batteries;
using Elvera.Batteries;
using Microsoft.FSharp.Core;
using System;
using Unit = System.Reactive.Unit;

[global::Microsoft.FSharp.Core.Interface]
[global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
public interface IDapiClient : IDisposable
{

    [global::Microsoft.FSharp.Core.CompilationArgumentCounts(new int[] {1, 1})]
    void Ping(string gProduct, string capiToken);
}

}
