using Elvera.Batteries.Errors;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;

namespace Elvera.Json
{
    /// <summary>
    /// Holds the module values of Elvera.Json.JsonR: the ready readers its properties return.
    /// </summary>
    internal static class JsonRValues
    {
        internal static readonly JsonReader<JsonObject> jsonObj = JsonReader<JsonObject>.NewJsonReader(new JsonR.ObjectFunc());
        internal static readonly JsonReader<long> int64 = JsonReader<long>.NewJsonReader(new JsonR.Int64Func());
        internal static readonly JsonReader<int> @int = JsonReader<int>.NewJsonReader(new JsonR.Int32Func());
        internal static readonly JsonReader<double> @float = JsonReader<double>.NewJsonReader(new JsonR.FloatFunc());
        internal static readonly JsonReader<string> @string = JsonReader<string>.NewJsonReader(new JsonR.StringFunc());
        internal static readonly JsonReader<bool> @bool = JsonReader<bool>.NewJsonReader(new JsonR.BoolFunc());
        internal static readonly JsonReader<Unit> unit = JsonReader<Unit>.NewJsonReader(new JsonR.UnitFunc());

        internal static readonly JsonReader<Version> version = JsonReader<Version>.NewJsonReader(new JsonR.VersionFunc());
        internal static readonly JsonReader<Version> versionFromList = JsonReader<Version>.NewJsonReader(new JsonR.VersionFromListFunc());
        internal static readonly JsonReader<FSharpList<int>> intList = JsonR.listOf(@int);
        internal static readonly JsonReader<FSharpList<int>> versionComponents = intList;
        internal static readonly JsonReader<Version> versionFromString = JsonReader<Version>.NewJsonReader(new JsonR.VersionFromStringFunc());
        internal static readonly JsonReader<string> versionString = @string;
        internal static readonly JsonReader<Version> versionAlt = JsonReader.either(versionFromList, versionFromString);
        internal static readonly JsonReader<Version> versionEither = JsonReader<Version>.NewJsonReader(new JsonR.VersionEitherFunc());

        internal static readonly JsonReader<DateTime> dateTime = JsonReader<DateTime>.NewJsonReader(new JsonR.DateTimeFunc());
        internal static readonly JsonReader<DateTime> dateTimeParsed = JsonReader<DateTime>.NewJsonReader(new JsonR.DateTimeParsedFunc());
        internal static readonly JsonReader<FSharpOption<DateTime>> dateTimeOption = JsonReader<FSharpOption<DateTime>>.NewJsonReader(new JsonR.DateTimeOptionFunc());
        internal static readonly FSharpFunc<string, FSharpOption<DateTime>> tryParseDateTime = new JsonR.TryParseDateTimeFunc();
        internal static readonly FSharpFunc<JsonValue, Result<string, JsonError>> dateTimeString = @string.item;
        internal static readonly FSharpFunc<FSharpOption<DateTime>, JsonReader<DateTime>> dateTimeOfOption = new JsonR.DateTimeOfOptionFunc();
        internal static readonly JsonReader<DateTime> dateTimeFailure = JsonReader<DateTime>.NewJsonReader(new JsonR.DateTimeErrorFunc());
        internal static readonly JsonError dateTimeError = JsonError.GenericError;
        internal static readonly JsonReader<DateTime> dateTimeChecked = dateTimeParsed;

        internal static readonly JsonReader<Uri> uriAbsolute = JsonReader<Uri>.NewJsonReader(new JsonR.UriFunc());
        internal static readonly JsonReader<Uri> uriParsed = JsonReader<Uri>.NewJsonReader(new JsonR.UriParsedFunc());
        internal static readonly JsonReader<FSharpOption<Uri>> uriOption = JsonReader<FSharpOption<Uri>>.NewJsonReader(new JsonR.UriOptionFunc());
        internal static readonly FSharpFunc<string, FSharpOption<Uri>> tryParseUri = new JsonR.TryParseUriFunc();
        internal static readonly FSharpFunc<JsonValue, Result<string, JsonError>> uriString = @string.item;
        internal static readonly FSharpFunc<FSharpOption<Uri>, JsonReader<Uri>> uriOfOption = new JsonR.UriOfOptionFunc();
        internal static readonly JsonReader<Uri> uriFailure = JsonReader<Uri>.NewJsonReader(new JsonR.UriErrorFunc());
        internal static readonly JsonError uriError = JsonError.GenericError;
        internal static readonly JsonReader<Uri> uriChecked = uriParsed;

        internal static readonly JsonReader<JsonValue> raw = JsonReader<JsonValue>.NewJsonReader(new JsonR.RawFunc());

        internal static readonly JsonReader<string> weakString = JsonReader<string>.NewJsonReader(new JsonR.Weak.WeakStringFunc());
        internal static readonly JsonReader<long> weakInt64 = JsonReader<long>.NewJsonReader(new JsonR.Weak.WeakInt64Func());
        internal static readonly JsonReader<double> weakDouble = JsonReader<double>.NewJsonReader(new JsonR.Weak.WeakDoubleFunc());
        internal static readonly JsonReader<int> weakInt = JsonReader<int>.NewJsonReader(new JsonR.Weak.WeakIntFunc());
        internal static readonly JsonReader<long> weakStringlyInt64 = weakInt64;
        internal static readonly JsonReader<bool> weakBool = JsonReader<bool>.NewJsonReader(new JsonR.Weak.WeakBoolFunc());
    }
}
