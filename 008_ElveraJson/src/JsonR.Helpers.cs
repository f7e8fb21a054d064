using Elvera.Batteries.Errors;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;

namespace Elvera.Json {
  public static partial class JsonR {
    public static JsonReader<FSharpOption<a>> __n44a00a9ede95c537f6424042<a>(JsonReader<a> r)
    {
      return option<a>(r);
    }

    internal static Result<FSharpOption<a>, JsonError> ec<a>(Result<a, JsonError> r)
    {
      return Result<a, JsonError>.op_LessBangGreater<a, FSharpOption<a>, JsonError>(FSharpFunc<a, FSharpOption<a>>.FromConverter(FSharpOption<a>.Some), r);
    }

    internal static Result<Nullable<a>, JsonError> ed<a>(Result<a, JsonError> r) where a : struct
    {
      return Result<a, JsonError>.op_LessBangGreater<a, Nullable<a>, JsonError>(FSharpFunc<a, Nullable<a>>.FromConverter(x => new Nullable<a>(x)), r);
    }

    internal static Result<a[], JsonError> ef<a>(Result<FSharpList<a>, JsonError> r)
    {
      return Result<FSharpList<a>, JsonError>.op_LessBangGreater<FSharpList<a>, a[], JsonError>(FSharpFunc<FSharpList<a>, a[]>.FromConverter(ListModule.ToArray), r);
    }

    internal static Result<FSharpOption<DateTime>, JsonError> ey(Result<string, JsonError> r)
    {
      return Result<string, JsonError>.op_LessBangGreater<string, FSharpOption<DateTime>, JsonError>(tryParseDateTime, r);
    }

    internal static FSharpOption<DateTime> ez(bool parsed, DateTime value)
    {
      return parsed ? FSharpOption<DateTime>.Some(value) : null;
    }

    internal static Result<FSharpOption<Uri>, JsonError> fj(Result<string, JsonError> r)
    {
      return Result<string, JsonError>.op_LessBangGreater<string, FSharpOption<Uri>, JsonError>(tryParseUri, r);
    }

    internal static FSharpOption<Uri> fk(bool parsed, Uri value)
    {
      return parsed ? FSharpOption<Uri>.Some(value) : null;
    }

    internal static Result<FSharpOption<JsonValue>, JsonError> fp(Result<JsonValue, JsonError> r)
    {
      return Result<JsonValue, JsonError>.op_LessBangGreater<JsonValue, FSharpOption<JsonValue>, JsonError>(FSharpFunc<JsonValue, FSharpOption<JsonValue>>.FromConverter(FSharpOption<JsonValue>.Some), r);
    }

    internal static Result<FSharpOption<a>, JsonError> fq<a>(Result<FSharpOption<FSharpOption<a>>, JsonError> r)
    {
      FSharpFunc<FSharpOption<FSharpOption<a>>, FSharpOption<a>> flatten = FSharpFunc<FSharpOption<FSharpOption<a>>, FSharpOption<a>>.FromConverter(x => OptionModule.Bind<FSharpOption<a>, a>(new OptOptionFlatten<a>(), x));
      return Result<FSharpOption<FSharpOption<a>>, JsonError>.op_LessBangGreater<FSharpOption<FSharpOption<a>>, FSharpOption<a>, JsonError>(flatten, r);
    }

    internal static Result<FSharpOption<a>, JsonError> fr<a>(Result<FSharpOption<FSharpOption<a>>, JsonError> r)
    {
      FSharpFunc<FSharpOption<FSharpOption<a>>, FSharpOption<a>> flatten = FSharpFunc<FSharpOption<FSharpOption<a>>, FSharpOption<a>>.FromConverter(x => OptionModule.Bind<FSharpOption<a>, a>(new TryFieldFlatten<a>(), x));
      return Result<FSharpOption<FSharpOption<a>>, JsonError>.op_LessBangGreater<FSharpOption<FSharpOption<a>>, FSharpOption<a>, JsonError>(flatten, r);
    }

    internal sealed partial class PrependFunc<a> {
      public override FSharpList<a> Invoke(FSharpList<a> t)
      {
        return FSharpList<a>.Cons(h, t);
      }
    }

    internal sealed partial class DateTimeConstFunc {
      public override Result<DateTime, JsonError> Invoke(JsonValue json)
      {
        return Result<DateTime, JsonError>.NewOk(x);
      }
    }

    internal sealed partial class UriConstFunc {
      public override Result<Uri, JsonError> Invoke(JsonValue json)
      {
        return Result<Uri, JsonError>.NewOk(x);
      }
    }

    internal sealed partial class FieldValueFunc<a> {
      /// <summary>
      /// Reads the field's value v, not the object the reader was given.
      /// </summary>
      public override Result<a, JsonError> Invoke(JsonValue json)
      {
        return r.Invoke(v);
      }
    }

    internal sealed partial class OptOptionFlatten<a> {
      public override FSharpOption<a> Invoke(FSharpOption<a> x)
      {
        return x;
      }
    }

    internal sealed partial class TryFieldFlatten<a> {
      public override FSharpOption<a> Invoke(FSharpOption<a> x)
      {
        return x;
      }
    }
  }
}
