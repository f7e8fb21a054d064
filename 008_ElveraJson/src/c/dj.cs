using Elvera.Batteries.Errors;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;

namespace c
{
    /// <summary>
    /// Holds the module values of Elvera.Json.JsonR: the ready readers its properties return.
    /// </summary>
    internal static class dj
    {
        internal static readonly JsonReader<JsonObject> fu = JsonReader<JsonObject>.NewJsonReader(new JsonR.ObjectFunc());
        internal static readonly JsonReader<long> fv = JsonReader<long>.NewJsonReader(new JsonR.Int64Func());
        internal static readonly JsonReader<int> fw = JsonReader<int>.NewJsonReader(new JsonR.Int32Func());
        internal static readonly JsonReader<double> fx = JsonReader<double>.NewJsonReader(new JsonR.FloatFunc());
        internal static readonly JsonReader<string> fy = JsonReader<string>.NewJsonReader(new JsonR.StringFunc());
        internal static readonly JsonReader<bool> fz = JsonReader<bool>.NewJsonReader(new JsonR.BoolFunc());
        internal static readonly JsonReader<Unit> ga = JsonReader<Unit>.NewJsonReader(new JsonR.UnitFunc());

        internal static readonly JsonReader<Version> gb = JsonReader<Version>.NewJsonReader(new JsonR.VersionFunc());
        internal static readonly JsonReader<Version> gc = JsonReader<Version>.NewJsonReader(new JsonR.VersionFromListFunc());
        internal static readonly JsonReader<FSharpList<int>> gd = JsonR.listOf(fw);
        internal static readonly JsonReader<FSharpList<int>> ge = gd;
        internal static readonly JsonReader<Version> gf = JsonReader<Version>.NewJsonReader(new JsonR.VersionFromStringFunc());
        internal static readonly JsonReader<string> gg = fy;
        internal static readonly JsonReader<Version> gh = JsonReader.either(gc, gf);
        internal static readonly JsonReader<Version> gi = JsonReader<Version>.NewJsonReader(new JsonR.VersionEitherFunc());

        internal static readonly JsonReader<DateTime> gj = JsonReader<DateTime>.NewJsonReader(new JsonR.DateTimeFunc());
        internal static readonly JsonReader<DateTime> gk = JsonReader<DateTime>.NewJsonReader(new JsonR.DateTimeParsedFunc());
        internal static readonly JsonReader<FSharpOption<DateTime>> gl = JsonReader<FSharpOption<DateTime>>.NewJsonReader(new JsonR.DateTimeOptionFunc());
        internal static readonly FSharpFunc<string, FSharpOption<DateTime>> gm = new JsonR.TryParseDateTimeFunc();
        internal static readonly FSharpFunc<JsonValue, Result<string, JsonError>> gn = fy.item;
        internal static readonly FSharpFunc<FSharpOption<DateTime>, JsonReader<DateTime>> go = new JsonR.DateTimeOfOptionFunc();
        internal static readonly JsonReader<DateTime> gp = JsonReader<DateTime>.NewJsonReader(new JsonR.DateTimeErrorFunc());
        internal static readonly JsonError gq = JsonError.GenericError;
        internal static readonly JsonReader<DateTime> gr = gk;

        internal static readonly JsonReader<Uri> gs = JsonReader<Uri>.NewJsonReader(new JsonR.UriFunc());
        internal static readonly JsonReader<Uri> gt = JsonReader<Uri>.NewJsonReader(new JsonR.UriParsedFunc());
        internal static readonly JsonReader<FSharpOption<Uri>> gu = JsonReader<FSharpOption<Uri>>.NewJsonReader(new JsonR.UriOptionFunc());
        internal static readonly FSharpFunc<string, FSharpOption<Uri>> gv = new JsonR.TryParseUriFunc();
        internal static readonly FSharpFunc<JsonValue, Result<string, JsonError>> gw = fy.item;
        internal static readonly FSharpFunc<FSharpOption<Uri>, JsonReader<Uri>> gx = new JsonR.UriOfOptionFunc();
        internal static readonly JsonReader<Uri> gy = JsonReader<Uri>.NewJsonReader(new JsonR.UriErrorFunc());
        internal static readonly JsonError gz = JsonError.GenericError;
        internal static readonly JsonReader<Uri> ha = gt;

        internal static readonly JsonReader<JsonValue> hb = JsonReader<JsonValue>.NewJsonReader(new JsonR.RawFunc());

        internal static readonly JsonReader<string> hc = JsonReader<string>.NewJsonReader(new JsonR.Weak.WeakStringFunc());
        internal static readonly JsonReader<long> hd = JsonReader<long>.NewJsonReader(new JsonR.Weak.WeakInt64Func());
        internal static readonly JsonReader<double> he = JsonReader<double>.NewJsonReader(new JsonR.Weak.WeakDoubleFunc());
        internal static readonly JsonReader<int> hf = JsonReader<int>.NewJsonReader(new JsonR.Weak.WeakIntFunc());
        internal static readonly JsonReader<long> hg = hd;
        internal static readonly JsonReader<bool> hh = JsonReader<bool>.NewJsonReader(new JsonR.Weak.WeakBoolFunc());
    }
}
