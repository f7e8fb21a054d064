using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Elvera.Batteries.Errors
{
  public static partial class Result
  {
    [Serializable]
    internal sealed class SomeClosure<a> : FSharpFunc<a, FSharpOption<a>>
    {
      [DebuggerNonUserCode]
      internal SomeClosure()
      {
      }

      public override FSharpOption<a> Invoke(a x)
      {
        return FSharpOption<a>.Some(x);
      }
    }

    [Serializable]
    internal sealed class NoneClosure<a, b> : FSharpFunc<b, FSharpOption<a>>
    {
      public Unit unitVar;

      [DebuggerNonUserCode]
      internal NoneClosure(Unit unitVar)
      {
        this.unitVar = unitVar;
      }

      public override FSharpOption<a> Invoke(b _arg1)
      {
        return null;
      }
    }

    [Serializable]
    internal sealed class ConvertErrorConversion<b, c> : FSharpFunc<b, c>
    {
      [DebuggerNonUserCode]
      internal ConvertErrorConversion()
      {
      }

      public override c Invoke(b x)
      {
        throw new NotSupportedException("Dynamic invocation of op_Implicit is not supported");
      }
    }

    [Serializable]
    internal sealed class ConstantResult<a, b, c> : FSharpFunc<a, Result<c, b>>
    {
      public Result<c, b> e;

      [DebuggerNonUserCode]
      internal ConstantResult(Result<c, b> e)
      {
        this.e = e;
      }

      public override Result<c, b> Invoke(a _arg1)
      {
        return this.e;
      }
    }

    internal sealed partial class ForBodyClosure<b, e, a>
    {
      public override Result<b, e> Invoke(Unit unitVar0)
      {
        return this.f.Invoke(this.@enum.Current);
      }
    }
  }
}
