/*
 * Builds JSON readers: each JsonReader wraps a function from a parsed JsonValue to a Result that
 * holds either the value read or a JsonError, and the nested FSharpFunc subclasses are those
 * functions. Primitive readers accept one JsonValue tag and fail with UnexpectedValue, carrying
 * the offending value, for any other tag. Combinators such as option, obj, listOf, field,
 * optField, tryRead and orDefault wrap another reader and reshape its Result. Compound reads such
 * as version, dateTime, uri and field lookups run in two stages: a first reader yields an
 * intermediate value, a second reader is built from that value, and it is invoked on the same
 * JsonValue. readString is the text entry point, and the Weak module adds lenient readers that
 * coerce between strings, numbers and booleans.
 */
using Elvera.Batteries.Errors;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Linq;

namespace Elvera.Json {
  [CompilationMapping(SourceConstructFlags.Module)]
  public static partial class JsonR {
    /// <summary>
    /// Deserializes jsonString into a JsonValue Result and chains the reader onto it with the
    /// &gt;&gt;= operator of Result, so the reader works on the parsed tree rather than on raw
    /// text. The attribute groups the two parameters as separate curried arguments for F# callers.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static Result<a, JsonError> readString<a>(JsonReader<a> reader, string jsonString)
    {
      Result<JsonValue, JsonError> jsonValue = JsonValue.deserialize(jsonString);
      // ReadWith exposes the reader's function as the plain FSharpFunc that >>= takes.
      FSharpFunc<JsonValue, Result<a, JsonError>> f = new ReadWith<a>(reader);
      return Result<JsonValue, JsonError>.op_GreaterGreaterEquals<JsonValue, JsonError, a>(jsonValue, f);
    }

    /// <summary>
    /// FieldRawFunc calls this reader before every field lookup, so field, optField, optOptionField
    /// and tryField all depend on what it accepts.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static JsonReader<JsonObject> jsonObj {
      get{
                return JsonRValues.jsonObj;
      }
    }

    /// <summary>
    /// The parameterless reader properties in this class return instances held in JsonRValues
    /// rather than constructing readers themselves.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static JsonReader<long> int64 {
      get{
                return JsonRValues.int64;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    public static JsonReader<int> @int {
      get{
                return JsonRValues.@int;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    public static JsonReader<double> @float {
      get{
                return JsonRValues.@float;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    public static JsonReader<string> @string {
      get{
                return JsonRValues.@string;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    public static JsonReader<bool> @bool {
      get{
                return JsonRValues.@bool;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    public static JsonReader<Unit> unit {
      get{
                return JsonRValues.unit;
      }
    }

    /// <summary>
    /// A JSON null gives Ok None before r is consulted; every other value is handed to r through a
    /// SomeFunc built at read time, whose Result goes to ec.
    /// </summary>
    public static JsonReader<FSharpOption<a>> option<a>(JsonReader<a> r)
    {
      return JsonReader<FSharpOption<a>>.NewJsonReader(new OptionFunc<a>(r));
    }

    /// <summary>
    /// For reference types: JSON null gives Ok with default(a), a null reference, without running
    /// r, so a reader that would reject null, such as an object reader, accepts it. Any other value
    /// is read by r unchanged.
    /// </summary>
    public static JsonReader<a> obj<a>(JsonReader<a> r) where a : class
    {
      return JsonReader<a>.NewJsonReader(new ObjFunc<a>(r));
    }

    /// <summary>
    /// Struct counterpart of obj: JSON null gives Ok with an empty Nullable, and any other value is
    /// read by r through NullableValueFunc.
    /// </summary>
    public static JsonReader<Nullable<a>> nullable<a>(JsonReader<a> r) where a : struct
    {
      return JsonReader<Nullable<a>>.NewJsonReader(new NullableFunc<a>(r));
    }

    /// <summary>
    /// Captures the head value h in a PrependFunc; ConsResult applies the function to a tail list
    /// that has already been read successfully.
    /// </summary>
    internal static FSharpFunc<FSharpList<a>, FSharpList<a>> prepend<a>(a h)
    {
      return new PrependFunc<a>(h);
    }

    /// <summary>
    /// Reads a JSON array by running reader on every element and folding the element Results
    /// together with ConsResult; input that is not an array fails with UnexpectedValue "array".
    /// </summary>
    public static JsonReader<FSharpList<a>> listOf<a>(JsonReader<a> reader)
    {
      return JsonReader<FSharpList<a>>.NewJsonReader(new ListFunc<a>(reader));
    }

    /// <summary>
    /// Reuses the list reader, so element reading and the choice of reported error are exactly
    /// those of listOf; ArrayFunc only reshapes the list Result through ef.
    /// </summary>
    public static JsonReader<a[]> arrayOf<a>(JsonReader<a> r)
    {
      JsonReader<FSharpList<a>> jsonReader = listOf<a>(r);
      // Only the underlying function is kept, since ArrayFunc stores a function rather than a
      // JsonReader.
      FSharpFunc<JsonValue, Result<FSharpList<a>, JsonError>> readFunc = jsonReader.item;
      return JsonReader<a[]>.NewJsonReader(new ArrayFunc<a>(readFunc));
    }

    /// <summary>
    /// Public Version reader; the internal stage readers that follow are the ones VersionFunc,
    /// VersionEitherFunc, VersionFromListFunc and VersionFromStringFunc call.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static JsonReader<Version> version {
      get{
                return JsonRValues.version;
      }
    }

    /// <summary>
    /// VersionEitherFunc tries this reader first; any Error from it makes VersionEitherFunc fall
    /// back to versionFromString.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    internal static JsonReader<Version> versionFromList {
      get{
                return JsonRValues.versionFromList;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static JsonReader<FSharpList<int>> intList {
      get{
                return JsonRValues.intList;
      }
    }

    /// <summary>
    /// VersionFromListFunc reads this to get the integer list it hands to versionOfComponents.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    internal static JsonReader<FSharpList<int>> versionComponents {
      get{
                return JsonRValues.versionComponents;
      }
    }

    /// <summary>
    /// Fallback that VersionEitherFunc tries after versionFromList fails; its Result, success or
    /// error, is what VersionEitherFunc returns.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    internal static JsonReader<Version> versionFromString {
      get{
                return JsonRValues.versionFromString;
      }
    }

    /// <summary>
    /// VersionFromStringFunc reads this to get the text it hands to parseVersion.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    internal static JsonReader<string> versionString {
      get{
                return JsonRValues.versionString;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static JsonReader<Version> versionAlt {
      get{
                return JsonRValues.versionAlt;
      }
    }

    /// <summary>
    /// VersionFunc reads this and replaces any Error from it with one descriptive UnexpectedValue.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    internal static JsonReader<Version> versionEither {
      get{
                return JsonRValues.versionEither;
      }
    }

    /// <summary>
    /// Parses x with Version.TryParse, which needs two to four dot-separated numeric components:
    /// "1.2.3" gives 1.2.3, while "1" or "v1.2" fails. Success gives a reader that returns the
    /// parsed Version whatever JsonValue it is invoked on; failure gives one that returns
    /// GenericError for every input.
    /// </summary>
    internal static JsonReader<Version> parseVersion(string x)
    {
      // The parsed Version goes into a ref cell, and ParsedVersion reads the cell each time it
      // runs.
      FSharpRef<Version> outArg = new FSharpRef<Version>(null);
      Version parsed;
      if(Version.TryParse(x, out parsed)){
        outArg.contents = parsed;
        return JsonReader<Version>.NewJsonReader(new ParsedVersion(outArg));
      };
      JsonError e = JsonError.GenericError;
      return JsonReader<Version>.NewJsonReader(new VersionParseError(e));
    }

    /// <summary>
    /// Maps an integer list to a constant Version reader by length: fewer than two or more than
    /// four elements give GenericError; [1,2] gives 1.2, [1,2,3] gives 1.2.3 and [1,2,3,4] gives
    /// 1.2.3.4. A build or revision of -1, the value System.Version reports for a missing
    /// component, drops that component: [1,2,-1] and [1,2,-1,-1] give 1.2, and [1,2,3,-1] gives
    /// 1.2.3.
    /// </summary>
    internal static JsonReader<Version> versionOfComponents(FSharpList<int> components)
    {
      // An empty F# list has a null TailOrNull, and a one-element list has a tail whose TailOrNull
      // is null, so this test rejects lengths 0 and 1.
      if(components.TailOrNull == null || components.TailOrNull.TailOrNull == null){
        JsonError e = JsonError.GenericError;
        return JsonReader<Version>.NewJsonReader(new VersionComponentsError(e));
      }
      FSharpList<int> minorList = components.TailOrNull;
      int major = components.HeadOrDefault;
      int minor = minorList.HeadOrDefault;
      // minorList's tail is the empty list exactly when the whole list has two elements.
      if(minorList.TailOrNull.TailOrNull == null){
        return JsonReader<Version>.NewJsonReader(new TwoPartVersion(new Version(major, minor)));
      }
      FSharpList<int> buildList = minorList.TailOrNull;
      int build = buildList.HeadOrDefault;
      // Reached only with three or more elements; this test is true for exactly three.
      if(buildList.TailOrNull.TailOrNull == null){
        // A build of -1 in a three-element list, as in [1,2,-1], means no build component, so the
        // two-part form is used.
        if(build == -1){
          return JsonReader<Version>.NewJsonReader(new TwoPartVersion(new Version(major, minor)));
        }
        return JsonReader<Version>.NewJsonReader(new ThreePartVersion(new Version(major, minor, build)));
      }
      FSharpList<int> revisionList = buildList.TailOrNull;
      // A non-null TailOrNull after the revision cell means five or more elements, which no
      // Version constructor takes.
      if(revisionList.TailOrNull.TailOrNull != null){
        JsonError e = JsonError.GenericError;
        return JsonReader<Version>.NewJsonReader(new VersionComponentsError(e));
      }
      int revision = revisionList.HeadOrDefault;
      // The list has exactly four elements here; a revision of -1 falls back to the three-part
      // form, or to the two-part form when build is also -1.
      if(revision == -1){
        if(build == -1){
          return JsonReader<Version>.NewJsonReader(new TwoPartVersion(new Version(major, minor)));
        }
        return JsonReader<Version>.NewJsonReader(new ThreePartVersion(new Version(major, minor, build)));
      }
      Version parsedVersion = new Version(major, minor, build, revision);
      return JsonReader<Version>.NewJsonReader(new FourPartVersion(parsedVersion));
    }

    /// <summary>
    /// Public DateTime reader; DateTimeFunc and DateTimeParsedFunc call the internal stage members
    /// that follow.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static JsonReader<DateTime> dateTime {
      get{
                return JsonRValues.dateTime;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static JsonReader<DateTime> dateTimeParsed {
      get{
                return JsonRValues.dateTimeParsed;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static JsonReader<FSharpOption<DateTime>> dateTimeOption {
      get{
                return JsonRValues.dateTimeOption;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static FSharpFunc<string, FSharpOption<DateTime>> tryParseDateTime {
      get{
                return JsonRValues.tryParseDateTime;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static FSharpFunc<JsonValue, Result<string, JsonError>> dateTimeString {
      get{
                return JsonRValues.dateTimeString;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static FSharpFunc<FSharpOption<DateTime>, JsonReader<DateTime>> dateTimeOfOption {
      get{
                return JsonRValues.dateTimeOfOption;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static JsonReader<DateTime> dateTimeFailure {
      get{
                return JsonRValues.dateTimeFailure;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static JsonError dateTimeError {
      get{
                return JsonRValues.dateTimeError;
      }
    }

    /// <summary>
    /// DateTimeFunc reads this and swaps any Error from it for UnexpectedValue ".NET DateTime".
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    internal static JsonReader<DateTime> dateTimeChecked {
      get{
                return JsonRValues.dateTimeChecked;
      }
    }

    /// <summary>
    /// Wraps x in a DateTimeConstFunc; DateTimeOfOptionFunc uses it when the text parsed.
    /// </summary>
    internal static JsonReader<DateTime> dateTimeConst(DateTime x)
    {
      return JsonReader<DateTime>.NewJsonReader(new DateTimeConstFunc(x));
    }

    /// <summary>
    /// Public Uri reader; UriFunc and UriParsedFunc call the internal stage members that follow,
    /// mirroring the DateTime pipeline.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static JsonReader<Uri> uriAbsolute {
      get{
                return JsonRValues.uriAbsolute;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static JsonReader<Uri> uriParsed {
      get{
                return JsonRValues.uriParsed;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static JsonReader<FSharpOption<Uri>> uriOption {
      get{
                return JsonRValues.uriOption;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static FSharpFunc<string, FSharpOption<Uri>> tryParseUri {
      get{
                return JsonRValues.tryParseUri;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static FSharpFunc<JsonValue, Result<string, JsonError>> uriString {
      get{
                return JsonRValues.uriString;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static FSharpFunc<FSharpOption<Uri>, JsonReader<Uri>> uriOfOption {
      get{
                return JsonRValues.uriOfOption;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static JsonReader<Uri> uriFailure {
      get{
                return JsonRValues.uriFailure;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static JsonError uriError {
      get{
                return JsonRValues.uriError;
      }
    }

    /// <summary>
    /// UriFunc reads this and swaps any Error from it for UnexpectedValue ".NET Uri".
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    internal static JsonReader<Uri> uriChecked {
      get{
                return JsonRValues.uriChecked;
      }
    }

    /// <summary>
    /// Wraps x in a UriConstFunc; UriOfOptionFunc uses it when the text parsed.
    /// </summary>
    internal static JsonReader<Uri> uriConst(Uri x)
    {
      return JsonReader<Uri>.NewJsonReader(new UriConstFunc(x));
    }

    /// <summary>
    /// Turns every Error from reader into Ok None and every success into Ok Some, so the result is
    /// always Ok and the error detail is dropped.
    /// </summary>
    public static JsonReader<FSharpOption<a>> tryRead<a>(JsonReader<a> reader)
    {
      return JsonReader<FSharpOption<a>>.NewJsonReader(new TryFunc<a>(reader));
    }

    /// <summary>
    /// Returns defaultValue whenever reader reports an Error and discards that error; a success
    /// passes through. optField uses it with None as the default.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static JsonReader<a> orDefault<a>(a defaultValue, JsonReader<a> reader)
    {
      return JsonReader<a>.NewJsonReader(new OrDefaultFunc<a>(defaultValue, reader));
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    public static JsonReader<JsonValue> raw {
      get{
                return JsonRValues.raw;
      }
    }

    /// <summary>
    /// Looks name up in the object's key map with TryFind; a hit gives a reader that returns the
    /// field value, a miss gives one that returns NoSuchField with the name and the whole object.
    /// String keys compare ordinally, so "Id" does not match a key "id".
    /// </summary>
    internal static JsonReader<JsonValue> lookupField(string name, JsonObject obj)
    {
      FSharpMap<string, JsonValue> kv = obj.item;
      FSharpOption<JsonValue> r = kv.TryFind(name);
      if(r != null){
        FSharpOption<JsonValue> found = r;
        JsonValue v = found.Value;
        return JsonReader<JsonValue>.NewJsonReader(new FieldFound(v));
      };
      JsonError e = JsonError.NewNoSuchField(name, obj);
      return JsonReader<JsonValue>.NewJsonReader(new FieldMissing(e));
    }

    /// <summary>
    /// Reads a field without interpreting its value: FieldRawFunc first requires an object, then
    /// looks the name up.
    /// </summary>
    public static JsonReader<JsonValue> fieldRaw(string name)
    {
      return JsonReader<JsonValue>.NewJsonReader(new FieldRawFunc(name));
    }

    /// <summary>
    /// Packs the value reader r and the found value v into a FieldValueFunc reader; FieldFunc
    /// builds one on each read.
    /// </summary>
    internal static JsonReader<a> readFieldValue<a>(FSharpFunc<JsonValue, Result<a, JsonError>> r, JsonValue v)
    {
      return JsonReader<a>.NewJsonReader(new FieldValueFunc<a>(r, v));
    }

    /// <summary>
    /// Required field: an error from the lookup (not an object, or no such name) is returned as is,
    /// and only a found value goes on, with _arg1's function, to readFieldValue. The lookup always
    /// runs before the value is read.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static JsonReader<a> @field<a>(string name, JsonReader<a> _arg1)
    {
      FSharpFunc<JsonValue, Result<a, JsonError>> readFunc = _arg1.item;
      JsonReader<JsonValue> jsonReader = fieldRaw(name);
      return JsonReader<a>.NewJsonReader(new FieldFunc<a>(readFunc, jsonReader));
    }

    /// <summary>
    /// Packs r and the optional field value into an OptFieldValueFunc, which returns Ok None for
    /// None without running r.
    /// </summary>
    internal static JsonReader<FSharpOption<a>> readOptFieldValue<a>(FSharpFunc<JsonValue, Result<a, JsonError>> r, FSharpOption<JsonValue> v)
    {
      return JsonReader<FSharpOption<a>>.NewJsonReader(new OptFieldValueFunc<a>(r, v));
    }

    /// <summary>
    /// Optional field that still checks present data: any Error leaving the OptRawFunc stage is
    /// replaced by None through orDefault, while a value that does arrive is read by the supplied
    /// reader in OptFieldValueFunc, whose Error is returned. So a present field of the wrong kind
    /// still fails the read.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static JsonReader<FSharpOption<a>> optField<a>(string name, JsonReader<a> _arg1)
    {
      FSharpFunc<JsonValue, Result<a, JsonError>> rr = _arg1.item;
      JsonReader<FSharpOption<JsonValue>> jsonReader;
      JsonReader<JsonValue> jr = fieldRaw(name);
      FSharpFunc<JsonValue, Result<JsonValue, JsonError>> readFunc = jr.item;
      // The null default is None for FSharpOption.
      jsonReader = orDefault<FSharpOption<JsonValue>>(null, JsonReader<FSharpOption<JsonValue>>.NewJsonReader(new OptRawFunc(readFunc)));
      return JsonReader<FSharpOption<a>>.NewJsonReader(new OptFieldFunc<a>(rr, jsonReader));
    }

    /// <summary>
    /// For a field that may be absent or JSON null: optField runs option(reader), so a null field
    /// value comes out of option as None and is wrapped again by OptFieldValueFunc, and
    /// OptOptionFunc then reshapes the two option levels through fq.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static JsonReader<FSharpOption<a>> optOptionField<a>(string name, JsonReader<a> reader)
    {
      JsonReader<FSharpOption<FSharpOption<a>>> jsonReader = optField<FSharpOption<a>>(name, option<a>(reader));
      FSharpFunc<JsonValue, Result<FSharpOption<FSharpOption<a>>, JsonError>> readFunc = jsonReader.item;
      return JsonReader<FSharpOption<a>>.NewJsonReader(new OptOptionFunc<a>(readFunc));
    }

    /// <summary>
    /// Like optOptionField, but r is wrapped in tryRead, so a present, non-null value that r
    /// rejects becomes an inner None instead of an Error; TryFieldFunc reshapes the nested options
    /// through fr.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static JsonReader<FSharpOption<a>> tryField<a>(string name, JsonReader<a> r)
    {
      JsonReader<FSharpOption<FSharpOption<a>>> jsonReader = optOptionField<FSharpOption<a>>(name, tryRead<a>(r));
      FSharpFunc<JsonValue, Result<FSharpOption<FSharpOption<a>>, JsonError>> readFunc = jsonReader.item;
      return JsonReader<FSharpOption<a>>.NewJsonReader(new TryFieldFunc<a>(readFunc));
    }

    /// <summary>
    /// Adapter that runs the wrapped reader's function on each value; readString hands it to
    /// &gt;&gt;=.
    /// </summary>
    [Serializable]
    internal sealed class ReadWith<a> : FSharpFunc<JsonValue, Result<a, JsonError>> {
      
      public JsonReader<a> reader;
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal ReadWith(JsonReader<a> reader)
      {
        this.reader = reader;
      }

      public override Result<a, JsonError> Invoke(JsonValue x)
      {
        return reader.item.Invoke(x);
      }

    }

    /// <summary>
    /// Accepts only tag 6, the Object case, returning its JsonObject; every other tag fails with
    /// UnexpectedValue "object".
    /// </summary>
    [Serializable]
    internal sealed class ObjectFunc : FSharpFunc<JsonValue, Result<JsonObject, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal ObjectFunc()
      {
      }

      public override Result<JsonObject, JsonError> Invoke(JsonValue json)
      {
        if(json.Tag == 6){
          JsonValue.Object objectValue = (JsonValue.Object)json;
          return Result<JsonObject, JsonError>.NewOk(objectValue.item);
        };
        return Result<JsonObject, JsonError>.NewError(JsonError.NewUnexpectedValue("object", json));
      }

    }

    /// <summary>
    /// Accepts only tag 3, the Integer case; a Float is rejected even when it holds a whole number
    /// such as 1.0.
    /// </summary>
    [Serializable]
    internal sealed class Int64Func : FSharpFunc<JsonValue, Result<long, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal Int64Func()
      {
      }

      public override Result<long, JsonError> Invoke(JsonValue json)
      {
        if(json.Tag == 3){
          JsonValue.Integer integerValue = (JsonValue.Integer)json;
          return Result<long, JsonError>.NewOk(integerValue.item);
        };
        return Result<long, JsonError>.NewError(JsonError.NewUnexpectedValue("integer", json));
      }

    }

    /// <summary>
    /// Reads an Integer and narrows it with a checked cast: 2147483647 succeeds, while 2147483648
    /// throws OverflowException, which is caught and reported as UnexpectedValue "int32". A
    /// non-integer fails with "integer", so the two messages tell a wrong kind from a value out of
    /// range.
    /// </summary>
    [Serializable]
    internal sealed class Int32Func : FSharpFunc<JsonValue, Result<int, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal Int32Func()
      {
      }

      public override Result<int, JsonError> Invoke(JsonValue json)
      {
        if(json.Tag == 3){
          JsonValue.Integer integerValue = (JsonValue.Integer)json;
          long x = integerValue.item;
  Result<int, JsonError> result;
  try
  {
    // The checked context makes an out-of-range value throw instead of wrapping, so 4294967296 is
    // not silently read as 0.
    result = Result<int, JsonError>.NewOk(checked((int)x));
  }
  catch (Exception)
  {
    result = Result<int, JsonError>.NewError(JsonError.NewUnexpectedValue("int32", json));
  }

  return result;
      
        }else{
          return Result<int, JsonError>.NewError(JsonError.NewUnexpectedValue("integer", json));
        }
      }

    }

    /// <summary>
    /// Accepts Float and also Integer, widening the long to double; above 2^53 this rounds, so
    /// 9007199254740993 reads as 9007199254740992.
    /// </summary>
    [Serializable]
    internal sealed class FloatFunc : FSharpFunc<JsonValue, Result<double, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal FloatFunc()
      {
      }

      public override Result<double, JsonError> Invoke(JsonValue json)
      {
        switch (json.Tag){
          case 2:
            JsonValue.Float floatValue = (JsonValue.Float)json;
            return Result<double, JsonError>.NewOk(floatValue.item);
          case 3:
            JsonValue.Integer integerValue = (JsonValue.Integer)json;
            long x = integerValue.item;
            return Result<double, JsonError>.NewOk((double)x);
          default:
            return Result<double, JsonError>.NewError(JsonError.NewUnexpectedValue("float", json));
        }
      }

    }

    /// <summary>
    /// Accepts only tag 4, the String case; numbers and booleans are not rendered as text here,
    /// unlike WeakStringFunc.
    /// </summary>
    [Serializable]
    internal sealed class StringFunc : FSharpFunc<JsonValue, Result<string, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal StringFunc()
      {
      }

      public override Result<string, JsonError> Invoke(JsonValue json)
      {
        if(json.Tag == 4){
          JsonValue.String stringValue = (JsonValue.String)json;
          return Result<string, JsonError>.NewOk(stringValue.item);
        };
        return Result<string, JsonError>.NewError(JsonError.NewUnexpectedValue("string", json));
      }

    }

    /// <summary>
    /// Accepts only tag 1, the Bool case; the strings "true" and "false" are rejected, unlike
    /// WeakBoolFunc.
    /// </summary>
    [Serializable]
    internal sealed class BoolFunc : FSharpFunc<JsonValue, Result<bool, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal BoolFunc()
      {
      }

      public override Result<bool, JsonError> Invoke(JsonValue json)
      {
        if(json.Tag == 1){
          JsonValue.Bool boolValue = (JsonValue.Bool)json;
          return Result<bool, JsonError>.NewOk(boolValue.item);
        };
        return Result<bool, JsonError>.NewError(JsonError.NewUnexpectedValue("bool", json));
      }

    }

    /// <summary>
    /// Succeeds only on tag 0, the JSON null case; the Ok carries null because F# represents the
    /// unit value as a null reference.
    /// </summary>
    [Serializable]
    internal sealed class UnitFunc : FSharpFunc<JsonValue, Result<Unit, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal UnitFunc()
      {
      }

      public override Result<Unit, JsonError> Invoke(JsonValue json)
      {
        if(json.Tag == 0){
          return Result<Unit, JsonError>.NewOk(null);
        };
        return Result<Unit, JsonError>.NewError(JsonError.NewUnexpectedValue("null", json));
      }

    }

    /// <summary>
    /// Runs r on the value and hands the Result to ec; OptionFunc builds one for each non-null
    /// input.
    /// </summary>
    [Serializable]
    internal sealed class SomeFunc<a> : FSharpFunc<JsonValue, Result<FSharpOption<a>, JsonError>> {

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<JsonValue, Result<a, JsonError>> r;

      [System.Diagnostics.DebuggerNonUserCode]
      internal SomeFunc(FSharpFunc<JsonValue, Result<a, JsonError>> r)
      {
        this.r = r;
      }

      public override Result<FSharpOption<a>, JsonError> Invoke(JsonValue x)
      {
        return JsonR.ec<a>(r.Invoke(x));
      }

    }

    /// <summary>
    /// Reader function behind option: tag 0 short-circuits to Ok None, and a null FSharpOption is
    /// None.
    /// </summary>
    [Serializable]
    internal sealed class OptionFunc<a> : FSharpFunc<JsonValue, Result<FSharpOption<a>, JsonError>> {
      
      public JsonReader<a> r;
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal OptionFunc(JsonReader<a> r)
      {
        this.r = r;
      }

      public override Result<FSharpOption<a>, JsonError> Invoke(JsonValue json)
      {
        if(json.Tag == 0){
          return Result<FSharpOption<a>, JsonError>.NewOk(null);
        };
  JsonReader<FSharpOption<a>> jsonReader;
  FSharpFunc<JsonValue, Result<a, JsonError>> readFunc = r.item;
  // A fresh SomeFunc reader is built on each non-null read and invoked on the same value.
  jsonReader = JsonReader<FSharpOption<a>>.NewJsonReader(new SomeFunc<a>(readFunc));
  return jsonReader.item.Invoke(json);
      }

    }

    /// <summary>
    /// Reader function behind obj; it checks for null first so r never sees a JSON null.
    /// </summary>
    [Serializable]
    internal sealed class ObjFunc<a> : FSharpFunc<JsonValue, Result<a, JsonError>> where a : class {
      
      public JsonReader<a> r;
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal ObjFunc(JsonReader<a> r)
      {
        this.r = r;
      }

      public override Result<a, JsonError> Invoke(JsonValue json)
      {
        // default(a) is a null reference because a is constrained to reference types.
        a defaultValue = default(a);
        if(json.Tag == 0){
          return Result<a, JsonError>.NewOk(defaultValue);
        };
        return r.item.Invoke(json);
      }

    }

    /// <summary>
    /// Runs r on the value and hands the Result to ed; NullableFunc builds one for each non-null
    /// input.
    /// </summary>
    [Serializable]
    internal sealed class NullableValueFunc<a> : FSharpFunc<JsonValue, Result<Nullable<a>, JsonError>> where a : struct {

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<JsonValue, Result<a, JsonError>> r;

      [System.Diagnostics.DebuggerNonUserCode]
      internal NullableValueFunc(FSharpFunc<JsonValue, Result<a, JsonError>> r)
      {
        this.r = r;
      }

      public override Result<Nullable<a>, JsonError> Invoke(JsonValue x)
      {
        return JsonR.ed<a>(r.Invoke(x));
      }

    }

    /// <summary>
    /// Reader function behind nullable; tag 0 short-circuits before r is used.
    /// </summary>
    [Serializable]
    internal sealed class NullableFunc<a> : FSharpFunc<JsonValue, Result<Nullable<a>, JsonError>> where a : struct {
      
      public JsonReader<a> r;
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal NullableFunc(JsonReader<a> r)
      {
        this.r = r;
      }

      public override Result<Nullable<a>, JsonError> Invoke(JsonValue json)
      {
        // default(Nullable<a>) has HasValue false, which is what a JSON null reads as.
        Nullable<a> defaultValue = default(Nullable<a>);
        if(json.Tag == 0){
          return Result<Nullable<a>, JsonError>.NewOk(defaultValue);
        };
  JsonReader<Nullable<a>> jsonReader;
  FSharpFunc<JsonValue, Result<a, JsonError>> readFunc = r.item;
  jsonReader = JsonReader<Nullable<a>>.NewJsonReader(new NullableValueFunc<a>(readFunc));
  return jsonReader.item.Invoke(json);
      }

    }

    /// <summary>
    /// Combines one element's Result with the Result for the elements after it. The head is checked
    /// first, so when both fail the head's error wins; under FoldBack that makes the leftmost
    /// failing element the one reported, e.g. [ok, e1, e2] gives Error e1. When both succeed, the
    /// function prepend built from the head is applied to the tail list.
    /// </summary>
    [Serializable]
    internal sealed class ConsResult<a> : OptimizedClosures.FSharpFunc<Result<a, JsonError>, Result<FSharpList<a>, JsonError>, Result<FSharpList<a>, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal ConsResult()
      {
      }

      public override Result<FSharpList<a>, JsonError> Invoke(Result<a, JsonError> head, Result<FSharpList<a>, JsonError> tail)
      {
  // f mirrors head: an Error keeps its JsonError, and an Ok value becomes the function from
  // prepend.
  Result<FSharpFunc<FSharpList<a>, FSharpList<a>>, JsonError> f;
  if(head is Result<a, JsonError>.Error){
    Result<a, JsonError>.Error e2 = (Result<a, JsonError>.Error)head;
    f = Result<FSharpFunc<FSharpList<a>, FSharpList<a>>, JsonError>.NewError(e2.Item);
  }else{
    Result<a, JsonError>.Ok r = (Result<a, JsonError>.Ok)head;
    a v = r.Item;
    f = Result<FSharpFunc<FSharpList<a>, FSharpList<a>>, JsonError>.NewOk(JsonR.prepend<a>(v));
  }
  if(f is Result<FSharpFunc<FSharpList<a>, FSharpList<a>>, JsonError>.Error){
    Result<FSharpFunc<FSharpList<a>, FSharpList<a>>, JsonError>.Error e2 = (Result<FSharpFunc<FSharpList<a>, FSharpList<a>>, JsonError>.Error)f;
    JsonError x = e2.Item;
    return Result<FSharpList<a>, JsonError>.NewError(x);
  }else{
    Result<FSharpFunc<FSharpList<a>, FSharpList<a>>, JsonError>.Ok r = (Result<FSharpFunc<FSharpList<a>, FSharpList<a>>, JsonError>.Ok)f;
    // The tail is inspected only after the head succeeded, which keeps the leftmost-error rule.
    if(tail is Result<FSharpList<a>, JsonError>.Error){
      Result<FSharpList<a>, JsonError>.Error e2 = (Result<FSharpList<a>, JsonError>.Error)tail;
      JsonError x = e2.Item;
      return Result<FSharpList<a>, JsonError>.NewError(x);
    }else{
      Result<FSharpList<a>, JsonError>.Ok r2 = (Result<FSharpList<a>, JsonError>.Ok)tail;
      FSharpList<a> v = r2.Item;
      FSharpFunc<FSharpList<a>, FSharpList<a>> prependHead = r.Item;
      return Result<FSharpList<a>, JsonError>.NewOk(prependHead.Invoke(v));
    }
  }
      }

    }

    /// <summary>
    /// Adapter that lets ListModule.Map run the element reader on each JsonValue.
    /// </summary>
    [Serializable]
    internal sealed class ItemFunc<a> : FSharpFunc<JsonValue, Result<a, JsonError>> {
      
      public JsonReader<a> reader;
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal ItemFunc(JsonReader<a> reader)
      {
        this.reader = reader;
      }

      public override Result<a, JsonError> Invoke(JsonValue x)
      {
        return reader.item.Invoke(x);
      }

    }

    /// <summary>
    /// Reader function behind listOf; tag 5 is the Array case. Map reads every element before any
    /// combining, so the element reader runs on all items even when an early one fails; FoldBack
    /// then goes from the last element to the first, starting from Ok of the empty list, so an
    /// empty array reads as Ok [].
    /// </summary>
    [Serializable]
    internal sealed class ListFunc<a> : FSharpFunc<JsonValue, Result<FSharpList<a>, JsonError>> {
      
      public JsonReader<a> reader;
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal ListFunc(JsonReader<a> reader)
      {
        this.reader = reader;
      }

      public override Result<FSharpList<a>, JsonError> Invoke(JsonValue json)
      {
        if(json.Tag == 5){
          JsonValue.Array arrayValue = (JsonValue.Array)json;
          FSharpList<JsonValue> items = arrayValue.item;
          return ListModule.FoldBack<Result<a, JsonError>, Result<FSharpList<a>, JsonError>>(new ConsResult<a>(), ListModule.Map<JsonValue, Result<a, JsonError>>(new ItemFunc<a>(reader), items), Result<FSharpList<a>, JsonError>.NewOk(FSharpList<a>.Empty));
        };
        return Result<FSharpList<a>, JsonError>.NewError(JsonError.NewUnexpectedValue("array", json));
      }

    }

    [Serializable]
    internal sealed partial class PrependFunc<a> : FSharpFunc<FSharpList<a>, FSharpList<a>> {
      
      /// <summary>
      /// Head value captured by prepend for the later update of the tail list.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public a h;
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal PrependFunc(a h)
      {
        this.h = h;
      }

    }

    /// <summary>
    /// Holds the list reader's function and hands each of its Results to ef.
    /// </summary>
    [Serializable]
    internal sealed class ArrayFunc<a> : FSharpFunc<JsonValue, Result<a[], JsonError>> {

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<JsonValue, Result<FSharpList<a>, JsonError>> r;

      [System.Diagnostics.DebuggerNonUserCode]
      internal ArrayFunc(FSharpFunc<JsonValue, Result<FSharpList<a>, JsonError>> r)
      {
        this.r = r;
      }

      public override Result<a[], JsonError> Invoke(JsonValue x)
      {
        return JsonR.ef<a>(r.Invoke(x));
      }

    }

    /// <summary>
    /// Stage one reads the integer components with versionComponents and returns its error
    /// unchanged; stage two builds a constant reader with versionOfComponents and invokes it on the
    /// same value, which that reader ignores.
    /// </summary>
    [Serializable]
    internal sealed class VersionFromListFunc : FSharpFunc<JsonValue, Result<Version, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal VersionFromListFunc()
      {
      }

      public override Result<Version, JsonError> Invoke(JsonValue j)
      {
  Result<FSharpList<int>, JsonError> a = JsonR.versionComponents.item.Invoke(j);
  if(a is Result<FSharpList<int>, JsonError>.Error){
    Result<FSharpList<int>, JsonError>.Error e = (Result<FSharpList<int>, JsonError>.Error)a;
    return Result<Version, JsonError>.NewError(e.Item);
  }
  Result<FSharpList<int>, JsonError>.Ok b = (Result<FSharpList<int>, JsonError>.Ok)a;
  FSharpList<int> comps = b.Item;
  JsonReader<Version> jsonReader = JsonR.versionOfComponents(comps);
  return jsonReader.item.Invoke(j);
      }

    }

    /// <summary>
    /// Stage one reads text with versionString and returns its error unchanged; stage two builds a
    /// constant reader with parseVersion and invokes it on the same value.
    /// </summary>
    [Serializable]
    internal sealed class VersionFromStringFunc : FSharpFunc<JsonValue, Result<Version, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal VersionFromStringFunc()
      {
      }

      public override Result<Version, JsonError> Invoke(JsonValue j)
      {
  Result<string, JsonError> a = JsonR.versionString.item.Invoke(j);
  if(a is Result<string, JsonError>.Error){
    Result<string, JsonError>.Error e = (Result<string, JsonError>.Error)a;
    return Result<Version, JsonError>.NewError(e.Item);
  }
  Result<string, JsonError>.Ok b = (Result<string, JsonError>.Ok)a;
  string s = b.Item;
  JsonReader<Version> jsonReader = JsonR.parseVersion(s);
  return jsonReader.item.Invoke(j);
      }

    }

    /// <summary>
    /// Tries the list form first; an Error from it, whatever the cause, triggers the string form,
    /// whose Result is returned as is, so the list stage's error is never reported. A value the
    /// list stage accepts never reaches the string stage.
    /// </summary>
    [Serializable]
    internal sealed class VersionEitherFunc : FSharpFunc<JsonValue, Result<Version, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal VersionEitherFunc()
      {
      }

      public override Result<Version, JsonError> Invoke(JsonValue j)
      {
        Result<Version, JsonError> a = JsonR.versionFromList.item.Invoke(j);
        if(a is Result<Version, JsonError>.Error){
          return JsonR.versionFromString.item.Invoke(j);
        };
        Result<Version, JsonError>.Ok b = (Result<Version, JsonError>.Ok)a;
        return Result<Version, JsonError>.NewOk(b.Item);
      }

    }

    /// <summary>
    /// Collapses every failure from versionEither into a single UnexpectedValue that names both
    /// accepted forms, so callers never see GenericError or a stage-level error from a version
    /// read.
    /// </summary>
    [Serializable]
    internal sealed class VersionFunc : FSharpFunc<JsonValue, Result<Version, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal VersionFunc()
      {
      }

      public override Result<Version, JsonError> Invoke(JsonValue j)
      {
  Result<Version, JsonError> a = JsonR.versionEither.item.Invoke(j);
  if(a is Result<Version, JsonError>.Error){
    return Result<Version, JsonError>.NewError(JsonError.NewUnexpectedValue("int32 array of 2-4 elements or a string that can be parsed to Version", j));
  }
  Result<Version, JsonError>.Ok b = (Result<Version, JsonError>.Ok)a;
  return Result<Version, JsonError>.NewOk(b.Item);
      }

    }

    /// <summary>
    /// Constant reader: ignores its input and returns x. ThreePartVersion and TwoPartVersion below
    /// work the same way and differ only in how many components the held Version has.
    /// </summary>
    [Serializable]
    internal sealed class FourPartVersion : FSharpFunc<JsonValue, Result<Version, JsonError>> {

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Version x;

      [System.Diagnostics.DebuggerNonUserCode]
      internal FourPartVersion(Version x)
      {
        this.x = x;
      }

      public override Result<Version, JsonError> Invoke(JsonValue json)
      {
        return Result<Version, JsonError>.NewOk(x);
      }

    }

    /// <summary>
    /// Constant failure reader returning e for any input; versionOfComponents uses it for lists of
    /// the wrong length.
    /// </summary>
    [Serializable]
    internal sealed class VersionComponentsError : FSharpFunc<JsonValue, Result<Version, JsonError>> {

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public JsonError e;

      [System.Diagnostics.DebuggerNonUserCode]
      internal VersionComponentsError(JsonError e)
      {
        this.e = e;
      }

      public override Result<Version, JsonError> Invoke(JsonValue json)
      {
        return Result<Version, JsonError>.NewError(e);
      }

    }

    /// <summary>
    /// Constant reader for a major.minor.build Version.
    /// </summary>
    [Serializable]
    internal sealed class ThreePartVersion : FSharpFunc<JsonValue, Result<Version, JsonError>> {

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Version x;

      [System.Diagnostics.DebuggerNonUserCode]
      internal ThreePartVersion(Version x)
      {
        this.x = x;
      }

      public override Result<Version, JsonError> Invoke(JsonValue json)
      {
        return Result<Version, JsonError>.NewOk(x);
      }

    }

    /// <summary>
    /// Constant reader for a major.minor Version, also used when -1 marks the build as missing.
    /// </summary>
    [Serializable]
    internal sealed class TwoPartVersion : FSharpFunc<JsonValue, Result<Version, JsonError>> {

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Version x;

      [System.Diagnostics.DebuggerNonUserCode]
      internal TwoPartVersion(Version x)
      {
        this.x = x;
      }

      public override Result<Version, JsonError> Invoke(JsonValue json)
      {
        return Result<Version, JsonError>.NewOk(x);
      }

    }

    /// <summary>
    /// Returns the Version in the ref cell at call time, which parseVersion filled before
    /// constructing this reader.
    /// </summary>
    [Serializable]
    internal sealed class ParsedVersion : FSharpFunc<JsonValue, Result<Version, JsonError>> {

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpRef<Version> outArg;

      [System.Diagnostics.DebuggerNonUserCode]
      internal ParsedVersion(FSharpRef<Version> outArg)
      {
        this.outArg = outArg;
      }

      public override Result<Version, JsonError> Invoke(JsonValue json)
      {
        return Result<Version, JsonError>.NewOk(outArg.contents);
      }

    }

    /// <summary>
    /// Constant failure reader returning e; parseVersion uses it when Version.TryParse fails.
    /// </summary>
    [Serializable]
    internal sealed class VersionParseError : FSharpFunc<JsonValue, Result<Version, JsonError>> {

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public JsonError e;

      [System.Diagnostics.DebuggerNonUserCode]
      internal VersionParseError(JsonError e)
      {
        this.e = e;
      }

      public override Result<Version, JsonError> Invoke(JsonValue json)
      {
        return Result<Version, JsonError>.NewError(e);
      }

    }

    /// <summary>
    /// DateTime.TryParse without a format provider uses the current culture, so how slash-separated
    /// numbers map to day and month depends on the thread's culture; the success flag and parsed
    /// value go to ez.
    /// </summary>
    [Serializable]
    internal sealed class TryParseDateTimeFunc : FSharpFunc<string, FSharpOption<DateTime>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal TryParseDateTimeFunc()
      {
      }

      public override FSharpOption<DateTime> Invoke(string x)
      {
        DateTime outArg;
        return JsonR.ez(DateTime.TryParse(x, out outArg), outArg);
      }

    }

    /// <summary>
    /// Hands the Result of the dateTimeString stage to ey.
    /// </summary>
    [Serializable]
    internal sealed class DateTimeOptionFunc : FSharpFunc<JsonValue, Result<FSharpOption<DateTime>, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal DateTimeOptionFunc()
      {
      }

      public override Result<FSharpOption<DateTime>, JsonError> Invoke(JsonValue x)
      {
        return JsonR.ey(JsonR.dateTimeString.Invoke(x));
      }

    }

    /// <summary>
    /// Constant failure reader returning dateTimeError for any input.
    /// </summary>
    [Serializable]
    internal sealed class DateTimeErrorFunc : FSharpFunc<JsonValue, Result<DateTime, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal DateTimeErrorFunc()
      {
      }

      public override Result<DateTime, JsonError> Invoke(JsonValue json)
      {
        return Result<DateTime, JsonError>.NewError(JsonR.dateTimeError);
      }

    }

    /// <summary>
    /// Picks the second-stage reader from the parse outcome: None gives dateTimeFailure, Some gives
    /// a dateTimeConst reader holding the parsed value.
    /// </summary>
    [Serializable]
    internal sealed class DateTimeOfOptionFunc : FSharpFunc<FSharpOption<DateTime>, JsonReader<DateTime>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal DateTimeOfOptionFunc()
      {
      }

      public override JsonReader<DateTime> Invoke(FSharpOption<DateTime> option)
      {
        if(option == null){
          return JsonR.dateTimeFailure;
        };
        FSharpOption<DateTime> some = option;
        return JsonR.dateTimeConst(some.Value);
      }

    }

    /// <summary>
    /// Stage one runs dateTimeOption and returns its error unchanged; stage two chooses a reader
    /// from the option through dateTimeOfOption and invokes it on the same value.
    /// </summary>
    [Serializable]
    internal sealed class DateTimeParsedFunc : FSharpFunc<JsonValue, Result<DateTime, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal DateTimeParsedFunc()
      {
      }

      public override Result<DateTime, JsonError> Invoke(JsonValue j)
      {
  Result<FSharpOption<DateTime>, JsonError> r = JsonR.dateTimeOption.item.Invoke(j);
  if(r is Result<FSharpOption<DateTime>, JsonError>.Error){
    Result<FSharpOption<DateTime>, JsonError>.Error e = (Result<FSharpOption<DateTime>, JsonError>.Error)r;
    return Result<DateTime, JsonError>.NewError(e.Item);
  }
  Result<FSharpOption<DateTime>, JsonError>.Ok b = (Result<FSharpOption<DateTime>, JsonError>.Ok)r;
  FSharpOption<DateTime> d = b.Item;
  JsonReader<DateTime> jsonReader = JsonR.dateTimeOfOption.Invoke(d);
  return jsonReader.item.Invoke(j);
      }

    }

    /// <summary>
    /// Runs dateTimeChecked and replaces any error with UnexpectedValue ".NET DateTime" carrying j,
    /// hiding which stage failed.
    /// </summary>
    [Serializable]
    internal sealed class DateTimeFunc : FSharpFunc<JsonValue, Result<DateTime, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal DateTimeFunc()
      {
      }

      public override Result<DateTime, JsonError> Invoke(JsonValue j)
      {
        Result<DateTime, JsonError> r = JsonR.dateTimeChecked.item.Invoke(j);
        if(r is Result<DateTime, JsonError>.Error){
          return Result<DateTime, JsonError>.NewError(JsonError.NewUnexpectedValue(".NET DateTime", j));
        };
        Result<DateTime, JsonError>.Ok b = (Result<DateTime, JsonError>.Ok)r;
        return Result<DateTime, JsonError>.NewOk(b.Item);
      }

    }

    [Serializable]
    internal sealed partial class DateTimeConstFunc : FSharpFunc<JsonValue, Result<DateTime, JsonError>> {

      /// <summary>
      /// Value captured by dateTimeConst for the constant reader.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public DateTime x;

      [System.Diagnostics.DebuggerNonUserCode]
      internal DateTimeConstFunc(DateTime x)
      {
        this.x = x;
      }

    }

    /// <summary>
    /// UriKind.Absolute makes relative references fail; the success flag and the created Uri go to
    /// fk.
    /// </summary>
    [Serializable]
    internal sealed class TryParseUriFunc : FSharpFunc<string, FSharpOption<Uri>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal TryParseUriFunc()
      {
      }

      public override FSharpOption<Uri> Invoke(string x)
      {
        Uri outArg;
        return JsonR.fk(Uri.TryCreate(x, UriKind.Absolute, out outArg), outArg);
      }

    }

    /// <summary>
    /// Hands the Result of the uriString stage to fj.
    /// </summary>
    [Serializable]
    internal sealed class UriOptionFunc : FSharpFunc<JsonValue, Result<FSharpOption<Uri>, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal UriOptionFunc()
      {
      }

      public override Result<FSharpOption<Uri>, JsonError> Invoke(JsonValue x)
      {
        return JsonR.fj(JsonR.uriString.Invoke(x));
      }

    }

    /// <summary>
    /// Constant failure reader returning uriError for any input.
    /// </summary>
    [Serializable]
    internal sealed class UriErrorFunc : FSharpFunc<JsonValue, Result<Uri, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal UriErrorFunc()
      {
      }

      public override Result<Uri, JsonError> Invoke(JsonValue json)
      {
        return Result<Uri, JsonError>.NewError(JsonR.uriError);
      }

    }

    /// <summary>
    /// Picks the second-stage reader from the parse outcome: None gives uriFailure, Some gives a
    /// uriConst reader holding the parsed Uri.
    /// </summary>
    [Serializable]
    internal sealed class UriOfOptionFunc : FSharpFunc<FSharpOption<Uri>, JsonReader<Uri>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal UriOfOptionFunc()
      {
      }

      public override JsonReader<Uri> Invoke(FSharpOption<Uri> option)
      {
        if(option == null){
          return JsonR.uriFailure;
        };
        FSharpOption<Uri> some = option;
        return JsonR.uriConst(some.Value);
      }

    }

    /// <summary>
    /// Stage one runs uriOption and returns its error unchanged; stage two chooses a reader from
    /// the option through uriOfOption and invokes it on the same value.
    /// </summary>
    [Serializable]
    internal sealed class UriParsedFunc : FSharpFunc<JsonValue, Result<Uri, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal UriParsedFunc()
      {
      }

      public override Result<Uri, JsonError> Invoke(JsonValue j)
      {
  Result<FSharpOption<Uri>, JsonError> r = JsonR.uriOption.item.Invoke(j);
  if(r is Result<FSharpOption<Uri>, JsonError>.Error){
    Result<FSharpOption<Uri>, JsonError>.Error e = (Result<FSharpOption<Uri>, JsonError>.Error)r;
    return Result<Uri, JsonError>.NewError(e.Item);
  }
  Result<FSharpOption<Uri>, JsonError>.Ok b = (Result<FSharpOption<Uri>, JsonError>.Ok)r;
  FSharpOption<Uri> d = b.Item;
  JsonReader<Uri> jsonReader = JsonR.uriOfOption.Invoke(d);
  return jsonReader.item.Invoke(j);
      }

    }

    /// <summary>
    /// Runs uriChecked and replaces any error with UnexpectedValue ".NET Uri" carrying j.
    /// </summary>
    [Serializable]
    internal sealed class UriFunc : FSharpFunc<JsonValue, Result<Uri, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal UriFunc()
      {
      }

      public override Result<Uri, JsonError> Invoke(JsonValue j)
      {
        Result<Uri, JsonError> r = JsonR.uriChecked.item.Invoke(j);
        if(r is Result<Uri, JsonError>.Error){
          return Result<Uri, JsonError>.NewError(JsonError.NewUnexpectedValue(".NET Uri", j));
        };
        Result<Uri, JsonError>.Ok b = (Result<Uri, JsonError>.Ok)r;
        return Result<Uri, JsonError>.NewOk(b.Item);
      }

    }

    [Serializable]
    internal sealed partial class UriConstFunc : FSharpFunc<JsonValue, Result<Uri, JsonError>> {

      /// <summary>
      /// Uri captured by uriConst for the constant reader.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Uri x;

      [System.Diagnostics.DebuggerNonUserCode]
      internal UriConstFunc(Uri x)
      {
        this.x = x;
      }

    }

    /// <summary>
    /// Reader function behind tryRead: an Error from reader becomes Ok None, and a success is
    /// wrapped in Some.
    /// </summary>
    [Serializable]
    internal sealed class TryFunc<a> : FSharpFunc<JsonValue, Result<FSharpOption<a>, JsonError>> {
      
      public JsonReader<a> reader;
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal TryFunc(JsonReader<a> reader)
      {
        this.reader = reader;
      }

      public override Result<FSharpOption<a>, JsonError> Invoke(JsonValue x)
      {
        Result<a, JsonError> r = reader.item.Invoke(x);
        if(r is Result<a, JsonError>.Error){
          return Result<FSharpOption<a>, JsonError>.NewOk(null);
        };
        Result<a, JsonError>.Ok b = (Result<a, JsonError>.Ok)r;
        a v = b.Item;
        return Result<FSharpOption<a>, JsonError>.NewOk(FSharpOption<a>.Some(v));
      }

    }

    /// <summary>
    /// Reader function behind orDefault: an Error from reader becomes Ok defaultValue, and a
    /// success passes through.
    /// </summary>
    [Serializable]
    internal sealed class OrDefaultFunc<a> : FSharpFunc<JsonValue, Result<a, JsonError>> {
      
      /// <summary>
      /// Returned as is on every failed read, so a mutable object stored here is the same instance
      /// across all such reads.
      /// </summary>
      public a defaultValue;
      
      public JsonReader<a> reader;
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal OrDefaultFunc(a defaultValue, JsonReader<a> reader)
      {
        this.defaultValue = defaultValue;
        this.reader = reader;
      }

      public override Result<a, JsonError> Invoke(JsonValue j)
      {
        Result<a, JsonError> r = reader.item.Invoke(j);
        if(r is Result<a, JsonError>.Error){
          return Result<a, JsonError>.NewOk(defaultValue);
        };
        Result<a, JsonError>.Ok b = (Result<a, JsonError>.Ok)r;
        return Result<a, JsonError>.NewOk(b.Item);
      }

    }

    /// <summary>
    /// Identity reader: returns the JsonValue it receives, so callers can keep part of the tree
    /// uninterpreted.
    /// </summary>
    [Serializable]
    internal sealed class RawFunc : FSharpFunc<JsonValue, Result<JsonValue, JsonError>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal RawFunc()
      {
      }

      public override Result<JsonValue, JsonError> Invoke(JsonValue x)
      {
        return Result<JsonValue, JsonError>.NewOk(x);
      }

    }

    /// <summary>
    /// Stage one runs jsonObj on j and returns its error unchanged when j is not an object; stage
    /// two builds a found or missing reader with lookupField and invokes it on j.
    /// </summary>
    [Serializable]
    internal sealed class FieldRawFunc : FSharpFunc<JsonValue, Result<JsonValue, JsonError>> {
      
      /// <summary>
      /// Field name looked up on each read.
      /// </summary>
      public string name;
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal FieldRawFunc(string name)
      {
        this.name = name;
      }

      public override Result<JsonValue, JsonError> Invoke(JsonValue j)
      {
  Result<JsonObject, JsonError> r = JsonR.jsonObj.item.Invoke(j);
  if(r is Result<JsonObject, JsonError>.Error){
    Result<JsonObject, JsonError>.Error e = (Result<JsonObject, JsonError>.Error)r;
    return Result<JsonValue, JsonError>.NewError(e.Item);
  }
  Result<JsonObject, JsonError>.Ok b = (Result<JsonObject, JsonError>.Ok)r;
  JsonObject v = b.Item;
  JsonReader<JsonValue> jsonReader = JsonR.lookupField(name, v);
  return jsonReader.item.Invoke(j);
      }

    }

    /// <summary>
    /// Constant reader returning the field value found by lookupField, ignoring its own input.
    /// </summary>
    [Serializable]
    internal sealed class FieldFound : FSharpFunc<JsonValue, Result<JsonValue, JsonError>> {

      public JsonValue v;

      [System.Diagnostics.DebuggerNonUserCode]
      internal FieldFound(JsonValue v)
      {
        this.v = v;
      }

      public override Result<JsonValue, JsonError> Invoke(JsonValue json)
      {
        return Result<JsonValue, JsonError>.NewOk(v);
      }

    }

    /// <summary>
    /// Constant failure reader returning the NoSuchField error built by lookupField.
    /// </summary>
    [Serializable]
    internal sealed class FieldMissing : FSharpFunc<JsonValue, Result<JsonValue, JsonError>> {

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public JsonError e;

      [System.Diagnostics.DebuggerNonUserCode]
      internal FieldMissing(JsonError e)
      {
        this.e = e;
      }

      public override Result<JsonValue, JsonError> Invoke(JsonValue json)
      {
        return Result<JsonValue, JsonError>.NewError(e);
      }

    }

    /// <summary>
    /// r reads the field's value and arg is the fieldRaw reader for the name. A lookup error is
    /// returned as is; otherwise readFieldValue joins r with the found value and the resulting
    /// reader runs on j.
    /// </summary>
    [Serializable]
    internal sealed class FieldFunc<a> : FSharpFunc<JsonValue, Result<a, JsonError>> {

      public FSharpFunc<JsonValue, Result<a, JsonError>> r;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public JsonReader<JsonValue> arg;

      [System.Diagnostics.DebuggerNonUserCode]
      internal FieldFunc(FSharpFunc<JsonValue, Result<a, JsonError>> r, JsonReader<JsonValue> arg)
      {
        this.r = r;
        this.arg = arg;
      }

      public override Result<a, JsonError> Invoke(JsonValue j)
      {
  Result<JsonValue, JsonError> result = arg.item.Invoke(j);
  if(result is Result<JsonValue, JsonError>.Error){
    Result<JsonValue, JsonError>.Error e = (Result<JsonValue, JsonError>.Error)result;
    return Result<a, JsonError>.NewError(e.Item);
  }
  Result<JsonValue, JsonError>.Ok b = (Result<JsonValue, JsonError>.Ok)result;
  JsonValue v = b.Item;
  JsonReader<a> jsonReader = JsonR.readFieldValue<a>(r, v);
  return jsonReader.item.Invoke(j);
      }

    }

    [Serializable]
    internal sealed partial class FieldValueFunc<a> : FSharpFunc<JsonValue, Result<a, JsonError>> {

      /// <summary>
      /// Reader function for the field's value, paired with the value found by the lookup.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<JsonValue, Result<a, JsonError>> r;

      public JsonValue v;
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal FieldValueFunc(FSharpFunc<JsonValue, Result<a, JsonError>> r, JsonValue v)
      {
        this.r = r;
        this.v = v;
      }

    }

    /// <summary>
    /// Wraps the raw field lookup function and hands its Result to fp; optField puts this stage
    /// inside orDefault.
    /// </summary>
    [Serializable]
    internal sealed class OptRawFunc : FSharpFunc<JsonValue, Result<FSharpOption<JsonValue>, JsonError>> {

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<JsonValue, Result<JsonValue, JsonError>> r;

      [System.Diagnostics.DebuggerNonUserCode]
      internal OptRawFunc(FSharpFunc<JsonValue, Result<JsonValue, JsonError>> r)
      {
        this.r = r;
      }

      public override Result<FSharpOption<JsonValue>, JsonError> Invoke(JsonValue x)
      {
        return JsonR.fp(r.Invoke(x));
      }

    }

    /// <summary>
    /// r reads the field's value and arg is the optional lookup reader from optField. An error from
    /// arg is returned as is; otherwise readOptFieldValue joins r with the optional value and the
    /// resulting reader runs on j.
    /// </summary>
    [Serializable]
    internal sealed class OptFieldFunc<a> : FSharpFunc<JsonValue, Result<FSharpOption<a>, JsonError>> {


      public FSharpFunc<JsonValue, Result<a, JsonError>> r;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public JsonReader<FSharpOption<JsonValue>> arg;

      [System.Diagnostics.DebuggerNonUserCode]
      internal OptFieldFunc(FSharpFunc<JsonValue, Result<a, JsonError>> r, JsonReader<FSharpOption<JsonValue>> arg)
      {
        this.r = r;
        this.arg = arg;
      }

      public override Result<FSharpOption<a>, JsonError> Invoke(JsonValue j)
      {
  Result<FSharpOption<JsonValue>, JsonError> result = arg.item.Invoke(j);
  if(result is Result<FSharpOption<JsonValue>, JsonError>.Error){
    Result<FSharpOption<JsonValue>, JsonError>.Error e = (Result<FSharpOption<JsonValue>, JsonError>.Error)result;
    return Result<FSharpOption<a>, JsonError>.NewError(e.Item);
  }
  Result<FSharpOption<JsonValue>, JsonError>.Ok b = (Result<FSharpOption<JsonValue>, JsonError>.Ok)result;
  FSharpOption<JsonValue> v = b.Item;
  JsonReader<FSharpOption<a>> jsonReader = JsonR.readOptFieldValue<a>(r, v);
  return jsonReader.item.Invoke(j);
      }

    }

    /// <summary>
    /// None means the lookup stage yielded no value, giving Ok None without running r. Some runs r
    /// on the inner value: an Error from r is returned, and a success becomes Some.
    /// </summary>
    [Serializable]
    internal sealed class OptFieldValueFunc<a> : FSharpFunc<JsonValue, Result<FSharpOption<a>, JsonError>> {

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<JsonValue, Result<a, JsonError>> r;

      public FSharpOption<JsonValue> v;

      [System.Diagnostics.DebuggerNonUserCode]
      internal OptFieldValueFunc(FSharpFunc<JsonValue, Result<a, JsonError>> r, FSharpOption<JsonValue> v)
      {
        this.r = r;
        this.v = v;
      }

      public override Result<FSharpOption<a>, JsonError> Invoke(JsonValue json)
      {
        if(v != null){
          FSharpOption<JsonValue> some = v;
          JsonValue v_ = some.Value;
    Result<a, JsonError> r_result = r.Invoke(v_);
    if(r_result is Result<a, JsonError>.Error){
      Result<a, JsonError>.Error e_f = (Result<a, JsonError>.Error)r_result;
      return Result<FSharpOption<a>, JsonError>.NewError(e_f.Item);
    }
    Result<a, JsonError>.Ok r_okay = (Result<a, JsonError>.Ok)r_result;
    a value = r_okay.Item;
    return Result<FSharpOption<a>, JsonError>.NewOk(FSharpOption<a>.Some(value));
        }else{
          return Result<FSharpOption<a>, JsonError>.NewOk(null);
        }
      }

    }

    /// <summary>
    /// Hands the doubly optional Result from optField to fq.
    /// </summary>
    [Serializable]
    internal sealed class OptOptionFunc<a> : FSharpFunc<JsonValue, Result<FSharpOption<a>, JsonError>> {

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<JsonValue, Result<FSharpOption<FSharpOption<a>>, JsonError>> r;

      [System.Diagnostics.DebuggerNonUserCode]
      internal OptOptionFunc(FSharpFunc<JsonValue, Result<FSharpOption<FSharpOption<a>>, JsonError>> r)
      {
        this.r = r;
      }

      public override Result<FSharpOption<a>, JsonError> Invoke(JsonValue x)
      {
        return JsonR.fq<a>(r.Invoke(x));
      }

    }

    [Serializable]
    internal sealed partial class OptOptionFlatten<a> : FSharpFunc<FSharpOption<a>, FSharpOption<a>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal OptOptionFlatten()
      {
      }

    }

    /// <summary>
    /// Hands the doubly optional Result from optOptionField to fr.
    /// </summary>
    [Serializable]
    internal sealed class TryFieldFunc<a> : FSharpFunc<JsonValue, Result<FSharpOption<a>, JsonError>> {

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<JsonValue, Result<FSharpOption<FSharpOption<a>>, JsonError>> r;

      [System.Diagnostics.DebuggerNonUserCode]
      internal TryFieldFunc(FSharpFunc<JsonValue, Result<FSharpOption<FSharpOption<a>>, JsonError>> r)
      {
        this.r = r;
      }

      public override Result<FSharpOption<a>, JsonError> Invoke(JsonValue x)
      {
        return JsonR.fr<a>(r.Invoke(x));
      }

    }

    [Serializable]
    internal sealed partial class TryFieldFlatten<a> : FSharpFunc<FSharpOption<a>, FSharpOption<a>> {
      
      [System.Diagnostics.DebuggerNonUserCode]
      internal TryFieldFlatten()
      {
      }

    }

    /// <summary>
    /// Lenient readers that coerce between strings, numbers and booleans instead of demanding one
    /// exact JSON kind.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Weak {

      [CompilationMapping(SourceConstructFlags.Value)]
      public static JsonReader<string> @string {
        get{
                return JsonRValues.weakString;
        }
      }

      [CompilationMapping(SourceConstructFlags.Value)]
      public static JsonReader<long> int64 {
        get{
                return JsonRValues.weakInt64;
        }
      }

      [CompilationMapping(SourceConstructFlags.Value)]
      public static JsonReader<double> @double {
        get{
                return JsonRValues.weakDouble;
        }
      }

      [CompilationMapping(SourceConstructFlags.Value)]
      public static JsonReader<int> @int {
        get{
                return JsonRValues.weakInt;
        }
      }

      /// <summary>
      /// First stage of WeakIntFunc; its error passes through unchanged.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.Value)]
      internal static JsonReader<long> stringlyInt64 {
        get{
                return JsonRValues.weakStringlyInt64;
        }
      }

      /// <summary>
      /// Narrows x with a checked cast: a value in int range gives a constant IntConst reader,
      /// while overflow throws, is caught, and the long is formatted into the message, e.g.
      /// 5000000000 gives ErrorWithMessage "could not convert stringly int64 5000000000 to int".
      /// </summary>
      internal static JsonReader<int> toInt32Reader(long x)
      {
  JsonReader<int> result;
  try
  {
    int x2 = checked((int)x);
    result = JsonReader<int>.NewJsonReader(new IntConst(x2));
  }
  catch (Exception)
  {
    // The %d format takes the long, and IntErrorOfMessage turns the formatted text into an error
    // reader.
    result = PrintfModule.PrintFormatToStringThen<JsonReader<int>, FSharpFunc<long, JsonReader<int>>>(new IntErrorOfMessage(), new PrintfFormat<FSharpFunc<long, JsonReader<int>>, Unit, string, JsonReader<int>, long>("could not convert stringly int64 %d to int")).Invoke(x);
  }

  return result;
      }

      [CompilationMapping(SourceConstructFlags.Value)]
      public static JsonReader<bool> @bool {
        get{
                return JsonRValues.weakBool;
        }
      }

      /// <summary>
      /// Renders scalars as text: null becomes "null", booleans "true" or "false", and numbers use
      /// the invariant culture, so 1.5 stays "1.5" even where the current culture's decimal
      /// separator is a comma. Objects get their own message, and arrays fall to the default case
      /// with "string".
      /// </summary>
      [Serializable]
      internal sealed class WeakStringFunc : FSharpFunc<JsonValue, Result<string, JsonError>> {
        
        [System.Diagnostics.DebuggerNonUserCode]
        internal WeakStringFunc()
        {
        }

        public override Result<string, JsonError> Invoke(JsonValue json)
        {
          switch (json.Tag){
            case 0:
              return Result<string, JsonError>.NewOk("null");
            case 1:
              JsonValue.Bool boolValue = (JsonValue.Bool)json;
              bool b = boolValue.item;
              if(!b){
                return Result<string, JsonError>.NewOk("false");
              };
              return Result<string, JsonError>.NewOk("true");
            case 2:
              JsonValue.Float floatValue = (JsonValue.Float)json;
              double x2 = floatValue.item;
              return Result<string, JsonError>.NewOk(x2.ToString(CultureInfo.InvariantCulture));
            case 3:
              JsonValue.Integer integerValue = (JsonValue.Integer)json;
              long x = integerValue.item;
              return Result<string, JsonError>.NewOk(x.ToString(CultureInfo.InvariantCulture));
            case 4:
              JsonValue.String stringValue = (JsonValue.String)json;
              string value2 = stringValue.item;
              return Result<string, JsonError>.NewOk(value2);
            case 6:
              return Result<string, JsonError>.NewError(JsonError.NewUnexpectedValue("(can't convert object to string)", json));
            default:
              return Result<string, JsonError>.NewError(JsonError.NewUnexpectedValue("string", json));
          }
        }

      }

      /// <summary>
      /// A Float is cast to long, truncating toward zero, so 2.9 gives 2 and -2.9 gives -2. Strings
      /// try long.TryParse first, then a double parse with NumberStyles.Any under the invariant
      /// culture and the same truncation, so "12.7" gives 12 and "1e3" gives 1000. Null, booleans,
      /// arrays and objects fail with "stringly int".
      /// </summary>
      [Serializable]
      internal sealed class WeakInt64Func : FSharpFunc<JsonValue, Result<long, JsonError>> {
        
        [System.Diagnostics.DebuggerNonUserCode]
        internal WeakInt64Func()
        {
        }

        public override Result<long, JsonError> Invoke(JsonValue json)
        {
          switch (json.Tag){
            case 2:
              JsonValue.Float floatValue = (JsonValue.Float)json;
              double x = floatValue.item;
              return Result<long, JsonError>.NewOk((long)x);
            case 3:
              JsonValue.Integer integerValue = (JsonValue.Integer)json;
              long x2 = integerValue.item;
              return Result<long, JsonError>.NewOk(x2);
            case 4:
              JsonValue.String stringValue = (JsonValue.String)json;
              string s = stringValue.item;
              long value;
              // long.TryParse here uses the current culture and integer style; the double fallback
              // takes the decimals and exponents it rejects.
              if(long.TryParse(s, out value)){
                return Result<long, JsonError>.NewOk(value);
              }
              double value2 = 0d;
              if(double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out value2)){
                return Result<long, JsonError>.NewOk((long)value2);
              }
              return Result<long, JsonError>.NewError(JsonError.NewUnexpectedValue("stringly int", json));
            default:
              return Result<long, JsonError>.NewError(JsonError.NewUnexpectedValue("stringly int", json));
          }
        }

      }

      /// <summary>
      /// Accepts Float and Integer directly and parses strings with NumberStyles.Any under the
      /// invariant culture, which also admits thousands separators, so "1,234.5" reads as 1234.5.
      /// Other kinds fail with "stringly double".
      /// </summary>
      [Serializable]
      internal sealed class WeakDoubleFunc : FSharpFunc<JsonValue, Result<double, JsonError>> {
        
        [System.Diagnostics.DebuggerNonUserCode]
        internal WeakDoubleFunc()
        {
        }

        public override Result<double, JsonError> Invoke(JsonValue json)
        {
          switch (json.Tag){
            case 2:
              JsonValue.Float floatValue = (JsonValue.Float)json;
              double x = floatValue.item;
              return Result<double, JsonError>.NewOk(x);
            case 3:
              JsonValue.Integer integerValue = (JsonValue.Integer)json;
              long x2 = integerValue.item;
              return Result<double, JsonError>.NewOk((double)x2);
            case 4:
              JsonValue.String stringValue = (JsonValue.String)json;
              string s = stringValue.item;
              double value;
              if(double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out value)){
                return Result<double, JsonError>.NewOk(value);
              }
              return Result<double, JsonError>.NewError(JsonError.NewUnexpectedValue("stringly double", json));
            default:
              return Result<double, JsonError>.NewError(JsonError.NewUnexpectedValue("stringly double", json));
          }
        }

      }

      /// <summary>
      /// Stage one reads a long through stringlyInt64 and returns its error unchanged; stage two
      /// range-checks it with toInt32Reader and invokes the resulting reader on j.
      /// </summary>
      [Serializable]
      internal sealed class WeakIntFunc : FSharpFunc<JsonValue, Result<int, JsonError>> {
        
        [System.Diagnostics.DebuggerNonUserCode]
        internal WeakIntFunc()
        {
        }

        public override Result<int, JsonError> Invoke(JsonValue j)
        {
  Result<long, JsonError> r = JsonR.Weak.stringlyInt64.item.Invoke(j);
  if(r is Result<long, JsonError>.Error){
    Result<long, JsonError>.Error e = (Result<long, JsonError>.Error)r;
    return Result<int, JsonError>.NewError(e.Item);
  }
  Result<long, JsonError>.Ok b = (Result<long, JsonError>.Ok)r;
  long i64 = b.Item;
  JsonReader<int> jsonReader = JsonR.Weak.toInt32Reader(i64);
  return jsonReader.item.Invoke(j);
        }

      }

      /// <summary>
      /// Constant reader returning the narrowed int for any input.
      /// </summary>
      [Serializable]
      internal sealed class IntConst : FSharpFunc<JsonValue, Result<int, JsonError>> {

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public int x;

        [System.Diagnostics.DebuggerNonUserCode]
        internal IntConst(int x)
        {
          this.x = x;
        }

        public override Result<int, JsonError> Invoke(JsonValue json)
        {
          return Result<int, JsonError>.NewOk(x);
        }

      }

      /// <summary>
      /// Constant failure reader returning e for any input.
      /// </summary>
      [Serializable]
      internal sealed class IntError : FSharpFunc<JsonValue, Result<int, JsonError>> {

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public JsonError e;

        [System.Diagnostics.DebuggerNonUserCode]
        internal IntError(JsonError e)
        {
          this.e = e;
        }

        public override Result<int, JsonError> Invoke(JsonValue json)
        {
          return Result<int, JsonError>.NewError(e);
        }

      }

      /// <summary>
      /// Turns a formatted message into a reader that fails with ErrorWithMessage; toInt32Reader
      /// feeds it through the printf formatter.
      /// </summary>
      [Serializable]
      internal sealed class IntErrorOfMessage : FSharpFunc<string, JsonReader<int>> {
        
        [System.Diagnostics.DebuggerNonUserCode]
        internal IntErrorOfMessage()
        {
        }

        public override JsonReader<int> Invoke(string s)
        {
          JsonError e = JsonError.NewErrorWithMessage(s);
          return JsonReader<int>.NewJsonReader(new IntError(e));
        }

      }

      /// <summary>
      /// Accepts real booleans and the exact strings "true" and "false"; the comparison is ordinal
      /// and case-sensitive, so "True", "1" or "yes" fail with "stringly bool".
      /// </summary>
      [Serializable]
      internal sealed class WeakBoolFunc : FSharpFunc<JsonValue, Result<bool, JsonError>> {
        
        [System.Diagnostics.DebuggerNonUserCode]
        internal WeakBoolFunc()
        {
        }

        public override Result<bool, JsonError> Invoke(JsonValue json)
        {
          switch (json.Tag){
            case 1:
              JsonValue.Bool boolValue = (JsonValue.Bool)json;
              bool flag = boolValue.item;
              return Result<bool, JsonError>.NewOk(flag);
            case 4:
              JsonValue.String stringValue = (JsonValue.String)json;
              string text = stringValue.item;
              if((string.CompareOrdinal(text, "true") == 0)){
                return Result<bool, JsonError>.NewOk(true);
              };
              if((string.CompareOrdinal(text, "false") == 0)){
                return Result<bool, JsonError>.NewOk(false);
              };
              return Result<bool, JsonError>.NewError(JsonError.NewUnexpectedValue("stringly bool", json));
            default:
              return Result<bool, JsonError>.NewError(JsonError.NewUnexpectedValue("stringly bool", json));
          }
        }

      }

    }

  }

}
