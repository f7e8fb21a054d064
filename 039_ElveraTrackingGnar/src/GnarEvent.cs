/*
 * Defines an immutable tracking event record and turns it into a JSON object for output.
 * toJsonValue wraps toJsonObject. toJsonObject builds fixed keys from the event's fields through
 * stringValue and optionalPair, then combines them with the event's optional free-form properties.
 * The rest of the type supplies structural equality, ordering and hashing over all eight fields.
 * As a result, events built from equal values compare equal, sort deterministically and hash
 * alike.
 */
namespace Elvera.Tracking.Gnar {

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

[Serializable]
[RequireQualifiedAccess]
[CompilationMapping(SourceConstructFlags.RecordType)]
public sealed class GnarEvent : IEquatable<GnarEvent>, IStructuralEquatable, IComparable<GnarEvent>, IComparable, IStructuralComparable
{
  /// <summary>
  /// The constructor sets these fields once, and nothing in this type reassigns them. An absent
  /// optional value is F# None, which is held as null.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string name;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string action;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal FSharpOption<string> @object;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal FSharpOption<string> objectId;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal FSharpOption<UserId> userId;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal FSharpOption<DateTime> timeStamp;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal FSharpOption<Elvera.Json.JsonObject> properties;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal bool isTest;

  /// <summary>Converts a GnarEvent into a JSON value.</summary>
  /// <param name="e">The GnarEvent to convert.</param>
  /// <returns>The JSON representation of the object.</returns>
  public static Elvera.Json.JsonValue toJsonValue(Elvera.Tracking.Gnar.GnarEvent e) {
    // If toJsonObject returns null, the result is JSON null rather than an object value wrapping
    // null.
    var obj = toJsonObject(e);
    if (object.ReferenceEquals(obj, null)) {
      return Elvera.Json.JsonValue.Null;
    }
    return Elvera.Json.JsonValue.NewObject(obj);
  }

  /// <summary>Converts a GnarEvent into a JsonObject.</summary>
  /// <param name="e">The GnarEvent to convert.</param>
  /// <returns>The JsonObject.</returns>
  public static Elvera.Json.JsonObject toJsonObject(Elvera.Tracking.Gnar.GnarEvent e) {
    // eventName, isTest and action are always wrapped in Some. userId is first mapped to a string
    // option through UserId.asStr. optionalPair returns None for an absent option. timeStamp is
    // not written here.
    var part0 = Elvera.Json.JsonObject.ofOptPairs(new FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>[] {
      FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, Elvera.Json.JsonValue>("eventName", stringValue(e.Name))),
      optionalPair("userId", Microsoft.FSharp.Core.OptionModule.Map<Elvera.Tracking.Gnar.UserId, string>(Elvera.Tracking.Gnar.UserId.asStr, e.UserId)),
      FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, Elvera.Json.JsonValue>("isTest", Elvera.Json.JsonValue.NewBool(e.IsTest))),
      FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, Elvera.Json.JsonValue>("action", stringValue(e.Action))),
      optionalPair("object", e.Object),
      optionalPair("objectId", e.ObjectId)});

    // Absent properties become an empty map, so union always receives two objects. The properties
    // go first and the fixed keys second.
    return Elvera.Json.JsonObject.union(e.Properties == null
      ? Elvera.Json.JsonObject.NewJsonObject(Microsoft.FSharp.Collections.MapModule.Empty<string, Elvera.Json.JsonValue>())
      : e.Properties.Value, part0);}

  /// <summary>
  /// A null string maps to JSON null, so a null name still serializes, for example as eventName
  /// with value null.
  /// </summary>
  private static Elvera.Json.JsonValue stringValue(string value) {
    if (object.ReferenceEquals(value, null)) {
      return Elvera.Json.JsonValue.Null;
    }
    return Elvera.Json.JsonValue.NewString(value);
  }

  /// <summary>
  /// There are two levels of absence here. A None option gives None, so no pair is produced. Some
  /// holding a null string gives the key with a JSON null value.
  /// </summary>
  private static FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>> optionalPair(string key, FSharpOption<string> value) {
    if (value == null) {
      return null;
    }
    return FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, Elvera.Json.JsonValue>(key, stringValue(value.Value)));
  }

  /// <summary>
  /// Stores the arguments as given, with no validation. Passing null for any option parameter means
  /// None.
  /// </summary>
  public GnarEvent(string name, string action, FSharpOption<string> @object, FSharpOption<string> objectId, FSharpOption<UserId> userId, FSharpOption<DateTime> timeStamp, FSharpOption<Elvera.Json.JsonObject> properties, bool isTest) {
    this.name = name;
    this.action = action;
    this.@object = @object;
    this.objectId = objectId;
    this.userId = userId;
    this.timeStamp = timeStamp;
    this.properties = properties;
    this.isTest = isTest;
  }

  /// <summary>
  /// Field indexes 0 to 7 follow the constructor parameter order, which is also the order Equals
  /// and compareFields walk.
  /// </summary>
  [CompilationMapping(SourceConstructFlags.Field, 0)]
  public string Name {
    get { return this.name; }
  }

  [CompilationMapping(SourceConstructFlags.Field, 1)]
  public string Action {
    get { return this.action; }
  }

  [CompilationMapping(SourceConstructFlags.Field, 2)]
  public FSharpOption<string> Object {
    get { return this.@object; }
  }

  [CompilationMapping(SourceConstructFlags.Field, 3)]
  public FSharpOption<string> ObjectId {
    get { return this.objectId; }
  }

  [CompilationMapping(SourceConstructFlags.Field, 4)]
  public FSharpOption<UserId> UserId {
    get { return this.userId; }
  }

  [CompilationMapping(SourceConstructFlags.Field, 5)]
  public FSharpOption<DateTime> TimeStamp {
    get { return this.timeStamp; }
  }

  [CompilationMapping(SourceConstructFlags.Field, 6)]
  public FSharpOption<Elvera.Json.JsonObject> Properties {
    get { return this.properties; }
  }

  [CompilationMapping(SourceConstructFlags.Field, 7)]
  public bool IsTest {
    get { return this.isTest; }
  }

  public override string ToString() {
    // Formats the record with F# %+A structured printing, which includes field names.
    return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<GnarEvent, string>>(new PrintfFormat<FSharpFunc<GnarEvent, string>, Unit, string, string, GnarEvent>("%+A")).Invoke(this);
  }
  public override bool Equals(object obj) {
    // A null argument or one of another type is reported as unequal rather than raising an error.
    var other = obj as GnarEvent;
    if (other != null) {
      return Equals(other);
    } else {
      return false;
    }
  }
  public bool Equals(GnarEvent obj) {
    if (obj == null) {
      return false;
    }
    // name and action are compared ordinally with string.Equals. The option fields use F# generic
    // equality, where two None values are equal. isTest is checked last.
    return string.Equals(this.name, obj.name)
      && string.Equals(this.action, obj.action)
      && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<string>>(this.@object, obj.@object)
      && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<string>>(this.objectId, obj.objectId)
      && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<UserId>>(this.userId, obj.userId)
      && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<DateTime>>(this.timeStamp, obj.timeStamp)
      && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<Elvera.Json.JsonObject>>(this.properties, obj.properties)
      && this.isTest == obj.isTest;
  }
  public int CompareTo(object obj) {
    // Uses a direct cast, so an argument of another type throws InvalidCastException. A null
    // argument casts to null and yields 1.
    return CompareTo((GnarEvent)obj);
  }
  public int CompareTo(GnarEvent obj) {
    // Any event sorts after null.
    if (obj == null) {
      return 1;
    }
    return compareFields(this, obj, LanguagePrimitives.GenericComparer);
  }
  public int CompareTo(object obj, IComparer comp) {
    // Follows the same cast rule as CompareTo(object). The supplied comparer is passed on only to
    // the option-typed fields.
    var other = (GnarEvent)obj;
    if (other == null) {
      return 1;
    }
    return compareFields(this, other, comp);
  }
  private static int compareFields(GnarEvent x, GnarEvent y, IComparer comp) {
    // Comparison is lexicographic: the first differing field decides, in declaration order.
    // Strings compare ordinally, so "B" sorts before "a" (66 < 97), and a null string sorts before
    // a non-null one.
    int result = string.CompareOrdinal(x.name, y.name);
    if (result != 0) {
      return result;
    }
    result = string.CompareOrdinal(x.action, y.action);
    if (result != 0) {
      return result;
    }
    result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, x.@object, y.@object);
    if (result != 0) {
      return result;
    }
    result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, x.objectId, y.objectId);
    if (result != 0) {
      return result;
    }
    result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<UserId>>(comp, x.userId, y.userId);
    if (result != 0) {
      return result;
    }
    result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<DateTime>>(comp, x.timeStamp, y.timeStamp);
    if (result != 0) {
      return result;
    }
    result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Elvera.Json.JsonObject>>(comp, x.properties, y.properties);
    if (result != 0) {
      return result;
    }
    // When every other field matches, false sorts before true.
    return x.isTest.CompareTo(y.isTest);
  }
  public bool Equals(object obj, IEqualityComparer comp) {
    var other = obj as GnarEvent;
    if (other == null) {
      return false;
    }
    // Mirrors Equals(GnarEvent) but passes comp to the option fields. name and action are still
    // compared ordinally.
    return string.Equals(this.name, other.name)
      && string.Equals(this.action, other.action)
      && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<string>>(comp, this.@object, other.@object)
      && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<string>>(comp, this.objectId, other.objectId)
      && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<UserId>>(comp, this.userId, other.userId)
      && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<DateTime>>(comp, this.timeStamp, other.timeStamp)
      && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<Elvera.Json.JsonObject>>(comp, this.properties, other.properties)
      && this.isTest == other.isTest;
  }
  public override int GetHashCode() {
    // Uses F#'s generic equality comparer so that equal events, as judged by Equals, produce equal
    // hashes.
    return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
  }
  public int GetHashCode(IEqualityComparer comp) {
    // Folds the fields in reverse declaration order, with isTest first and name last. name and
    // action use string.GetHashCode rather than comp, and a null string contributes 0.
    int hash = 0;
    hash = combineHash(hash, this.isTest ? 1 : 0);
    hash = combineHash(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<Elvera.Json.JsonObject>>(comp, this.properties));
    hash = combineHash(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<DateTime>>(comp, this.timeStamp));
    hash = combineHash(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<UserId>>(comp, this.userId));
    hash = combineHash(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<string>>(comp, this.objectId));
    hash = combineHash(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<string>>(comp, this.@object));
    hash = combineHash(hash, this.action == null ? 0 : this.action.GetHashCode());
    hash = combineHash(hash, this.name == null ? 0 : this.name.GetHashCode());
    return hash;
  }
  private static int combineHash(int hash, int value) {
    unchecked {
      // Each step mixes the previous hash with two shifts, then adds the field value and the
      // constant. unchecked lets overflow wrap instead of throwing. For example, from hash 0 with
      // isTest true: -1640531527 + (1 + (0 + 0)) = -1640531526. The right shift is arithmetic, so
      // a negative hash keeps its sign bits.
      return -1640531527 + (value + ((hash << 6) + (hash >> 2)));
    }
  }
}
} // Elvera.Tracking.Gnar
