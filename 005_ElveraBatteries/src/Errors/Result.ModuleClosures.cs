using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Elvera.Batteries.Errors
{
  public static partial class Result
  {
    [Serializable]
    internal sealed class bx<a> : FSharpFunc<a, FSharpOption<a>>
    {
      [DebuggerNonUserCode]
      internal bx()
      {
      }

      public override FSharpOption<a> Invoke(a x)
      {
        return FSharpOption<a>.Some(x);
      }
    }

    [Serializable]
    internal sealed class bz<a, b> : FSharpFunc<b, FSharpOption<a>>
    {
      public Unit unitVar;

      [DebuggerNonUserCode]
      internal bz(Unit unitVar)
      {
        this.unitVar = unitVar;
      }

      public override FSharpOption<a> Invoke(b _arg1)
      {
        return null;
      }
    }

    [Serializable]
    internal sealed class ca<b, c> : FSharpFunc<b, c>
    {
      [DebuggerNonUserCode]
      internal ca()
      {
      }

      public override c Invoke(b x)
      {
        throw new NotSupportedException("Dynamic invocation of op_Implicit is not supported");
      }
    }

    [Serializable]
    internal sealed class cb<a, b, c> : FSharpFunc<a, Result<c, b>>
    {
      public Result<c, b> e;

      [DebuggerNonUserCode]
      internal cb(Result<c, b> e)
      {
        this.e = e;
      }

      public override Result<c, b> Invoke(a _arg1)
      {
        return this.e;
      }
    }

    internal sealed partial class cw<b, e, a>
    {
      public override Result<b, e> Invoke(Unit unitVar0)
      {
        return this.f.Invoke(this.@enum.Current);
      }
    }
  }
}
