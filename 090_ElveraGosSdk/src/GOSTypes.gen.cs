/*
 * Defines the JSON wire types for an SDK. Its request, response and event records are nested in
 * static partial classes grouped by area: user account, SQLite, SDUI, IndexedDB and shared
 * geometry. Every record takes all its values through the constructor and exposes private-set
 * properties, so an instance cannot be changed after it is built. Optional fields are LanguageExt
 * Option values marked to be skipped on write when left at their default, which for Option is
 * None. Around the records sit a factory that maps enums to and from string names, a two-way
 * success/failure holder, and three dictionary-backed dynamic bags that each have their own
 * flat-object converter.
 */
#nullable enable

using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections;
using System.Collections.Immutable;
using System.Collections.Generic;
using System.Dynamic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using LanguageExt;
using System.Text.Json.Nodes;
using System.Net.Http.Headers;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// Converter factory for any enum type. It closes the private generic converter over the
    /// requested type at runtime, so one factory registration covers every enum it is asked about.
    /// </summary>
    internal class TolerantEnumJsonConverter : JsonConverterFactory
    {
        public override bool CanConvert(Type typeToConvert)
        {
            return typeToConvert.IsEnum;
        }

        public override JsonConverter CreateConverter(
            Type typeToConvert, JsonSerializerOptions options)
        {
            // Repeats the CanConvert test for callers that reach CreateConverter directly. A
            // non-enum type throws here instead of failing inside MakeGenericType.
            if (!typeToConvert.IsEnum)
            {
                throw new ArgumentOutOfRangeException($"Cannot convert type {typeToConvert.Name} because it is not an Enum");
            }

            // The enum type is only known at runtime, so the closed generic is built by
            // reflection. Its constructor then scans the enum's members once per converter
            // instance.
            return (JsonConverter)(Activator.CreateInstance(
                typeof(TolerantEnumJsonConverterInner<>).MakeGenericType(
                    new Type[] { typeToConvert }))!);
        }

        /// <summary>
        /// Holds two lookup tables filled in the constructor. Write uses _names to go from value to
        /// wire name, and Read uses _values to go from lowercased wire name to value.
        /// </summary>
        private class TolerantEnumJsonConverterInner<T> : JsonConverter<T> where T : Enum
        {
            readonly Dictionary<T, string> _names = new Dictionary<T, string>();
            readonly Dictionary<string, T> _values = new Dictionary<string, T>();

            /// <summary>
            /// Stays None unless some member carries EnumDefaultAttribute. If several do, the last
            /// one met in the loop below wins, because each match overwrites the field.
            /// </summary>
            readonly Option<T> _defaultValue;

            public TolerantEnumJsonConverterInner()
            {
                System.Array vals = Enum.GetValues(typeof(T));


                foreach (T v in vals)
                {
                    // Finds the member's reflection info by its ToString name, so its attributes
                    // can be read.
                    var info = typeof(T).GetMember(v!.ToString()!);
                    if (info[0].GetCustomAttribute<EnumDefaultAttribute>() != null)
                    {
                        _defaultValue = (Option<T>)(v);
                    }

                    // An EnumMember value becomes the wire name, and otherwise the member's C#
                    // name is used. For example, [EnumMember(Value = "fooBar")] writes "fooBar"
                    // and reads back from "fooBar", "FOOBAR" or "foobar".
                    EnumMemberAttribute? attrib = info[0].GetCustomAttribute<EnumMemberAttribute>();
                    if (attrib != null)
                    {
                        _names[v] = attrib.Value!;
                        // The read key is lowercased while the write name keeps its case. Two wire
                        // names that differ only by case collide in _values, and the later member
                        // takes the key.
                        _values[attrib.Value!.ToLowerInvariant()] = (T)v;
                    }
                    else
                    {
                        _names[v] = v.ToString()!;
                        _values[v.ToString()!.ToLowerInvariant()] = (T)v;
                    }
                }
            }

            /// <summary>
            /// Wire names match without regard to case. A name no member carries reads as the
            /// EnumDefault member where the enum marks one, and fails otherwise.
            /// </summary>
            public override T Read(ref Utf8JsonReader reader, Type typeToConvert,
                JsonSerializerOptions options)
            {
                // Only string tokens are looked up. A number or null token skips straight to the
                // default fallback below.
                if (reader.TokenType == JsonTokenType.String
                    && _values.TryGetValue(reader.GetString()!.ToLowerInvariant(), out T? value))
                {
                    return value!;
                }
                // An unknown string or a non-string token falls back to the default member when
                // the enum has one.
                if (_defaultValue.IsSome)
                {
                    return (T)_defaultValue;
                }
                // With no default member, unknown input fails as a JsonException that names the
                // token type it met.
                throw new JsonException($"Cannot deserialize {typeof(T).Name} from {reader.TokenType}");
            }

            public override void Write(Utf8JsonWriter writer, T value,
                JsonSerializerOptions options)
            {
                // Only values found by the constructor scan have names. A cast-in number or a flag
                // combination that matches no single member throws, and the default member is
                // never substituted on write.
                if (_names.TryGetValue((T)value, out string? name))
                {
                    writer.WriteStringValue(name);
                    return;
                }
                throw new Exception($"Cannot serialize unknown value {value}");
            }
        }
    }

    /// <summary>
    /// Marker with no data. In this file only the enum converter's constructor looks for it, to
    /// pick the fallback value for unknown names.
    /// </summary>
    internal class EnumDefaultAttribute : Attribute
    {
        public EnumDefaultAttribute()
        {
        }
    }

    /// <summary>
    /// Empty placeholder value. Nothing gives one shared instance, but the public constructor still
    /// allows separate instances, so compare by type and not by reference.
    /// </summary>
    public class GOSNothing
    {
        public GOSNothing()
        {
        }

        public static GOSNothing Nothing { get; } = new GOSNothing();
    }

    /// <summary>
    /// Holds either a success or a failure value, with IsSuccess telling which one is meaningful.
    /// The other value is left at its default.
    /// </summary>
    public class GOSResult<TSuccess, TFailure>
    {
        public TSuccess? SuccessValue { get; private set; } = default;
        public TFailure? FailureValue { get; private set; } = default;
        /// <summary>
        /// Starts false, so an instance made with the implicit public parameterless constructor
        /// reports IsFailure while FailureValue is still default.
        /// </summary>
        public bool IsSuccess { get; private set; } = false;
        public bool IsFailure => !IsSuccess;

        /// <summary>
        /// Sets only the success side; FailureValue stays default.
        /// </summary>
        public static GOSResult<TSuccess, TFailure> Success(TSuccess successValue)
        {
            return new GOSResult<TSuccess, TFailure>
            {
                IsSuccess = true,
                SuccessValue = successValue,
            };
        }

        /// <summary>
        /// Sets only the failure side. A null failure value still counts as a failure, because
        /// IsSuccess alone decides.
        /// </summary>
        public static GOSResult<TSuccess, TFailure> Failure(TFailure failureValue)
        {
            return new GOSResult<TSuccess, TFailure>
            {
                IsSuccess = false,
                FailureValue = failureValue,
            };
        }
    }
}

namespace Elvera.Gos.Sdk { public static partial class GOSUserAccountEventsTypes
{
    /// <summary>
    /// Describes a user with no session as a required kind plus an optional institution type.
    /// InstitutionType is left out of the JSON when it is None.
    /// </summary>
    public class SignedOutUser
    {
        public SignedOutUser(UserKind kind, Option<InstitutionType> institutionType)
        {
            Kind = kind;
            this.InstitutionType = institutionType;
        }

        public UserKind Kind { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<InstitutionType> InstitutionType { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSUserAccountEventsTypes
{
    public class UserInfoUpdate
    {
        /// <summary>
        /// Carries two independent options. Nothing here requires exactly one of them to be set,
        /// and with both None the object is written as {}.
        /// </summary>
        public UserInfoUpdate(Option<Elvera.Gos.Sdk.GOSUserAccountTypes.UserInfo> loggedInUser, Option<SignedOutUser> signedOutUser)
        {
            LoggedInUser = loggedInUser;
            this.SignedOutUser = signedOutUser;
        }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<Elvera.Gos.Sdk.GOSUserAccountTypes.UserInfo> LoggedInUser { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<SignedOutUser> SignedOutUser { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSUserAccountTypes
{
    /// <summary>
    /// Id and Name are always written. The three optional fields are written only when set.
    /// </summary>
    public class InstitutionInfo
    {
        public InstitutionInfo(int id, string name, Option<string> logoUrl, Option<bool> voxEnabled, Option<bool> styleGuideEnabled)
        {
            Id = id;
            Name = name;
            LogoUrl = logoUrl;
            VoxEnabled = voxEnabled;
            StyleGuideEnabled = styleGuideEnabled;
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<string> LogoUrl { get; private set; }

        /// <summary>
        /// Kept next to StyleGuideEnabled as a separate optional flag. The constructor still
        /// accepts and stores it, and the two are never derived from each other.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        [Obsolete("Use styleGuideEnabled instead.")]
        public Option<bool> VoxEnabled { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<bool> StyleGuideEnabled { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSUserAccountTypes
{
    /// <summary>
    /// Account snapshot whose required fields (UserId, IsPremium, Dialect,
    /// DialectLockedByInstitution) are always written. Email and InstitutionInfo are written only
    /// when Some.
    /// </summary>
    public class UserInfo
    {
        public UserInfo(string userId, Option<string> email, bool isPremium, string dialect, bool dialectLockedByInstitution, Option<InstitutionInfo> institutionInfo)
        {
            UserId = userId;
            Email = email;
            IsPremium = isPremium;
            Dialect = dialect;
            DialectLockedByInstitution = dialectLockedByInstitution;
            this.InstitutionInfo = institutionInfo;
        }

        public string UserId { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<string> Email { get; private set; }

        public bool IsPremium { get; private set; }

        /// <summary>
        /// Dialect is a free string with no check on its value here.
        /// </summary>
        public string Dialect { get; private set; }

        public bool DialectLockedByInstitution { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<InstitutionInfo> InstitutionInfo { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSUserAccountTypes
{
    /// <summary>
    /// Carries only the new dialect string, stored as given.
    /// </summary>
    public class SetDialectRequest
    {
        public SetDialectRequest(string dialect)
        {
            Dialect = dialect;
        }

        public string Dialect { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSSqliteTypes
{
    /// <summary>
    /// Shares its simple name with GOSIndexedDBTypes.ConnectRequest. Code that brings both nested
    /// classes into scope has to qualify which one it means.
    /// </summary>
    public class ConnectRequest
    {
        public ConnectRequest(string domain)
        {
            Domain = domain;
        }

        public string Domain { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSSqliteTypes
{
    /// <summary>
    /// Reads a flat JSON object whose values are strings, whole numbers, booleans or nulls into a
    /// Bindings bag, and writes the bag back as an object. Nested objects and arrays are rejected
    /// on read.
    /// </summary>
    public class BindingsConverter : JsonConverter<Bindings>
    {
        public override Bindings Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // The reader must sit on the object's opening brace. Any other starting token fails at
            // once.
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new JsonException();
            }

            var properties =  new Bindings();
            // Walks property name and value pairs until the matching closing brace, which returns
            // the filled bag.
            while (reader.Read())
            {
                if (reader.TokenType == JsonTokenType.EndObject)
                {
                    return properties;
                }

                // Only a property name may follow a value. Reaching any other token here means the
                // input is malformed.
                if (reader.TokenType != JsonTokenType.PropertyName)
                {
                    throw new JsonException();
                }

                var propertyName = reader.GetString()!;

                // Moves from the property name to its value token.
                reader.Read();
                object? outValue;
                switch (reader.TokenType) {
                    case JsonTokenType.String:
                        outValue = reader.GetString();
                        break;
                    case JsonTokenType.Number:
                        // Numbers are read as Int64, so 3 is stored as a boxed long 3. A
                        // fractional value such as 1.5, or one outside the long range, makes
                        // GetInt64 throw a FormatException instead of a JsonException.
                        outValue = reader.GetInt64();
                        break;
                    case JsonTokenType.True:
                    case JsonTokenType.False:
                        outValue = reader.GetBoolean();
                        break;
                    // Null keeps the key with a null value, so the name still shows up when the
                    // bag is enumerated.
                    case JsonTokenType.None:
                    case JsonTokenType.Null:
                        outValue = null;
                        break;
                    default:
                        // Objects and arrays land here, so a binding cannot hold a nested
                        // structure.
                        throw new JsonException();
                }
                // A repeated property name overwrites the earlier value through the indexer, so
                // the last occurrence wins.
                properties[propertyName] = outValue!;
            }

            // Input that ends before the closing brace fails here.
            throw new JsonException();
        }

        public override void Write(
            Utf8JsonWriter writer,
            Bindings value,
            JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            // Each value goes back through the serializer with the same options. A value set in
            // code as an object or array is written out, but Read above would reject it.
            foreach (KeyValuePair<string, object?> pair in value._extraProperties)
            {
                writer.WritePropertyName(pair.Key);
                JsonSerializer.Serialize<object?>(writer, pair.Value, options);
            }

            writer.WriteEndObject();
        }
    }

    /// <summary>
    /// Name-to-value bag usable three ways: through the indexer, with foreach over its pairs, or as
    /// dynamic, where b.limit = 5 stores key "limit".
    /// </summary>
    [JsonConverter(typeof(BindingsConverter))]
    public class Bindings : DynamicObject,
        IEnumerable<KeyValuePair<string, object?>>
    {
        /// <summary>
        /// Internal so the converter can enumerate the raw entries.
        /// </summary>
        internal Dictionary<string, object?> _extraProperties = new Dictionary<string, object?>();

        public object? this[string key] {
            set => _extraProperties[key] = value;
            // Reading a missing key throws KeyNotFoundException, unlike the dynamic path below.
            get => _extraProperties[key];
        }

        public IEnumerator<KeyValuePair<string, object?>> GetEnumerator()
            => _extraProperties.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
            => _extraProperties.GetEnumerator();

        /// <summary>
        /// Returns false for a missing name, which makes a dynamic read of that member fail at
        /// runtime instead of yielding null.
        /// </summary>
        public override bool TryGetMember(GetMemberBinder binder, out object? result)
            => _extraProperties.TryGetValue(binder.Name, out result);

        /// <summary>
        /// Dynamic assignment always succeeds, adding the key or replacing its value.
        /// </summary>
        public override bool TrySetMember(SetMemberBinder binder, object? value)
        {
            _extraProperties[binder.Name] = value;
            return true;
        }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSSqliteTypes
{
    /// <summary>
    /// Same reading and writing rules as BindingsConverter, applied to Item, which is used for
    /// query result rows.
    /// </summary>
    public class ItemConverter : JsonConverter<Item>
    {
        public override Item Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new JsonException();
            }

            var properties =  new Item();
            while (reader.Read())
            {
                if (reader.TokenType == JsonTokenType.EndObject)
                {
                    return properties;
                }

                if (reader.TokenType != JsonTokenType.PropertyName)
                {
                    throw new JsonException();
                }

                var propertyName = reader.GetString()!;

                reader.Read();
                object? outValue;
                switch (reader.TokenType) {
                    case JsonTokenType.String:
                        outValue = reader.GetString();
                        break;
                    case JsonTokenType.Number:
                        outValue = reader.GetInt64();
                        break;
                    case JsonTokenType.True:
                    case JsonTokenType.False:
                        outValue = reader.GetBoolean();
                        break;
                    case JsonTokenType.None:
                    case JsonTokenType.Null:
                        outValue = null;
                        break;
                    default:
                        throw new JsonException();
                }
                properties[propertyName] = outValue!;
            }

            throw new JsonException();
        }

        public override void Write(
            Utf8JsonWriter writer,
            Item value,
            JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            foreach (KeyValuePair<string, object?> pair in value._extraProperties)
            {
                writer.WritePropertyName(pair.Key);
                JsonSerializer.Serialize<object?>(writer, pair.Value, options);
            }

            writer.WriteEndObject();
        }
    }

    /// <summary>
    /// One result row as a name-to-value bag, with the same indexer, enumeration and dynamic access
    /// as Bindings.
    /// </summary>
    [JsonConverter(typeof(ItemConverter))]
    public class Item : DynamicObject,
        IEnumerable<KeyValuePair<string, object?>>
    {
        internal Dictionary<string, object?> _extraProperties = new Dictionary<string, object?>();

        /// <summary>
        /// A C# indexer is named Item in metadata by default, and a member may not share its
        /// enclosing class's name. The class is called Item, so the indexer is renamed to aah,
        /// while C# callers still write row[key].
        /// </summary>
        [IndexerName("aah")]
        public object? this[string key] {
            set => _extraProperties[key] = value;
            get => _extraProperties[key];
        }

        public IEnumerator<KeyValuePair<string, object?>> GetEnumerator()
            => _extraProperties.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
            => _extraProperties.GetEnumerator();

        public override bool TryGetMember(GetMemberBinder binder, out object? result)
            => _extraProperties.TryGetValue(binder.Name, out result);

        public override bool TrySetMember(SetMemberBinder binder, object? value)
        {
            _extraProperties[binder.Name] = value;
            return true;
        }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSSqliteTypes
{
    /// <summary>
    /// Statement text plus optional named Bindings for one SQLite statement. Bindings is left out
    /// of the JSON when None.
    /// </summary>
    public class ExecRequest
    {
        public ExecRequest(Connection connection, string statement, Option<Bindings> bindings)
        {
            Connection = connection;
            Statement = statement;
            Bindings = bindings;
        }

        public Connection Connection { get; private set; }

        public string Statement { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<Bindings> Bindings { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSSqliteTypes
{
    /// <summary>
    /// Same shape as ExecRequest. The two classes differ only by type, which lets each call have
    /// its own request type.
    /// </summary>
    public class QueryRequest
    {
        public QueryRequest(Connection connection, string statement, Option<Bindings> bindings)
        {
            Connection = connection;
            Statement = statement;
            Bindings = bindings;
        }

        public Connection Connection { get; private set; }

        public string Statement { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<Bindings> Bindings { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSSqliteTypes
{
    /// <summary>
    /// Rows is optional, and when it is None the property is omitted entirely.
    /// </summary>
    public class QueryResult
    {
        public QueryResult(Option<Item[]?> rows)
        {
            Rows = rows;
        }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<Item[]?> Rows { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSSharedTypes
{
    /// <summary>
    /// Start and End are stored as given, with no check on order or sign.
    /// </summary>
    public class TextRange
    {
        public TextRange(int start, int end)
        {
            Start = start;
            End = end;
        }

        public int Start { get; private set; }

        public int End { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSSharedTypes
{
    /// <summary>
    /// Position and size are stored as given. Negative or zero sizes are not rejected here.
    /// </summary>
    public class Rect
    {
        public Rect(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public int X { get; private set; }

        public int Y { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSSDUIEventsTypes
{
    /// <summary>
    /// One change to an item collection. Both operation fields are required by the constructor and
    /// are always written, so the obsolete Operation keeps being sent beside OperationV2.
    /// </summary>
    public class ItemCollectionChange
    {
        public ItemCollectionChange(Operation operation, OperationV2 operationV2, Option<string?> itemId, Option<JsonNode?> dsl)
        {
            Operation = operation;
            OperationV2 = operationV2;
            ItemId = itemId;
            Dsl = dsl;
        }

        [Obsolete("use operationV2 instead")]
        public Operation Operation { get; private set; }

        public OperationV2 OperationV2 { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<string?> ItemId { get; private set; }

        /// <summary>
        /// Dsl stays a raw JsonNode tree and is not bound to a typed model in this file.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<JsonNode?> Dsl { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSSDUIEventsTypes
{
    /// <summary>
    /// Batch of changes, always written even when the array is empty, plus an optional PendingCount
    /// that is omitted when None.
    /// </summary>
    public class ItemCollectionChangedRequest
    {
        public ItemCollectionChangedRequest(ItemCollectionChange[] itemCollectionChanges, Option<int> pendingCount)
        {
            ItemCollectionChanges = itemCollectionChanges;
            PendingCount = pendingCount;
        }

        public ItemCollectionChange[] ItemCollectionChanges { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<int> PendingCount { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSSDUITypes
{
    /// <summary>
    /// ReplayState is a plain bool, so it is always written, including when false.
    /// </summary>
    public class SubscribeToItemCollectionRequest
    {
        public SubscribeToItemCollectionRequest(bool replayState)
        {
            ReplayState = replayState;
        }

        public bool ReplayState { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    /// <summary>
    /// Opens a schema change for database Name at Version. The VersionChangeResponse string is the
    /// id that the schema requests below carry.
    /// </summary>
    public class VersionChangeRequest
    {
        public VersionChangeRequest(string name, int version)
        {
            Name = name;
            Version = version;
        }

        public string Name { get; private set; }

        public int Version { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    public class VersionChangeResponse
    {
        public VersionChangeResponse(string versionChangeId)
        {
            VersionChangeId = versionChangeId;
        }

        public string VersionChangeId { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    /// <summary>
    /// Closes the version change named by its id. Abort is optional and is omitted when None.
    /// </summary>
    public class FinishVersionChangeRequest
    {
        public FinishVersionChangeRequest(string versionChangeId, Option<bool> abort)
        {
            VersionChangeId = versionChangeId;
            Abort = abort;
        }

        public string VersionChangeId { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<bool> Abort { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    /// <summary>
    /// KeyPath and AutoIncrement are both optional and are written only when Some.
    /// </summary>
    public class CreateObjectStoreRequest
    {
        public CreateObjectStoreRequest(string versionChangeId, string name, Option<string?> keyPath, Option<bool> autoIncrement)
        {
            VersionChangeId = versionChangeId;
            Name = name;
            KeyPath = keyPath;
            AutoIncrement = autoIncrement;
        }

        public string VersionChangeId { get; private set; }

        public string Name { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<string?> KeyPath { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<bool> AutoIncrement { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    /// <summary>
    /// Names the store to remove inside an open version change.
    /// </summary>
    public class DeleteObjectStoreRequest
    {
        public DeleteObjectStoreRequest(string versionChangeId, string name)
        {
            VersionChangeId = versionChangeId;
            Name = name;
        }

        public string VersionChangeId { get; private set; }

        public string Name { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    /// <summary>
    /// Unlike CreateObjectStoreRequest, KeyPath here is a required nullable string, so it is always
    /// written, even as null. Unique and MultiEntry are omitted when None.
    /// </summary>
    public class CreateIndexRequest
    {
        public CreateIndexRequest(string versionChangeId, string objectStoreName, string name, string? keyPath, Option<bool> unique, Option<bool> multiEntry)
        {
            VersionChangeId = versionChangeId;
            ObjectStoreName = objectStoreName;
            Name = name;
            KeyPath = keyPath;
            Unique = unique;
            MultiEntry = multiEntry;
        }

        public string VersionChangeId { get; private set; }

        public string ObjectStoreName { get; private set; }

        public string Name { get; private set; }

        public string? KeyPath { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<bool> Unique { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<bool> MultiEntry { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    /// <summary>
    /// KeyPaths lists the fields to index for full-text search, and it is always written.
    /// </summary>
    public class CreateFullTextIndexRequest
    {
        public CreateFullTextIndexRequest(string versionChangeId, string objectStoreName, string[] keyPaths)
        {
            VersionChangeId = versionChangeId;
            ObjectStoreName = objectStoreName;
            KeyPaths = keyPaths;
        }

        public string VersionChangeId { get; private set; }

        public string ObjectStoreName { get; private set; }

        public string[] KeyPaths { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    /// <summary>
    /// Identifies an index by store name and index name within an open version change.
    /// </summary>
    public class DeleteIndexRequest
    {
        public DeleteIndexRequest(string versionChangeId, string objectStoreName, string name)
        {
            VersionChangeId = versionChangeId;
            ObjectStoreName = objectStoreName;
            Name = name;
        }

        public string VersionChangeId { get; private set; }

        public string ObjectStoreName { get; private set; }

        public string Name { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    /// <summary>
    /// Database name and version for a connection. The ConnectionId returned in ConnectResponse is
    /// what SetRequest, GetRequest and DisconnectRequest carry.
    /// </summary>
    public class ConnectRequest
    {
        public ConnectRequest(string name, int version)
        {
            Name = name;
            Version = version;
        }

        public string Name { get; private set; }

        public int Version { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    public class ConnectResponse
    {
        public ConnectResponse(string connectionId, int version)
        {
            ConnectionId = connectionId;
            Version = version;
        }

        public string ConnectionId { get; private set; }

        public int Version { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    /// <summary>
    /// Takes only the id returned by ConnectResponse.
    /// </summary>
    public class DisconnectRequest
    {
        public DisconnectRequest(string connectionId)
        {
            ConnectionId = connectionId;
        }

        public string ConnectionId { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    /// <summary>
    /// Key given as a string, an int, or neither. Nothing here enforces that exactly one is set,
    /// and each part is written only when Some.
    /// </summary>
    public class Key
    {
        public Key(Option<string?> stringKey, Option<int> intKey)
        {
            StringKey = stringKey;
            IntKey = intKey;
        }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<string?> StringKey { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<int> IntKey { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    /// <summary>
    /// Same reading and writing rules as BindingsConverter, applied to stored IndexedDB values.
    /// Nested objects and arrays therefore cannot be read back into a Value.
    /// </summary>
    public class ValueConverter : JsonConverter<Value>
    {
        public override Value Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new JsonException();
            }

            var properties =  new Value();
            while (reader.Read())
            {
                if (reader.TokenType == JsonTokenType.EndObject)
                {
                    return properties;
                }

                if (reader.TokenType != JsonTokenType.PropertyName)
                {
                    throw new JsonException();
                }

                var propertyName = reader.GetString()!;

                reader.Read();
                object? outValue;
                switch (reader.TokenType) {
                    case JsonTokenType.String:
                        outValue = reader.GetString();
                        break;
                    case JsonTokenType.Number:
                        outValue = reader.GetInt64();
                        break;
                    case JsonTokenType.True:
                    case JsonTokenType.False:
                        outValue = reader.GetBoolean();
                        break;
                    case JsonTokenType.None:
                    case JsonTokenType.Null:
                        outValue = null;
                        break;
                    default:
                        throw new JsonException();
                }
                properties[propertyName] = outValue!;
            }

            throw new JsonException();
        }

        public override void Write(
            Utf8JsonWriter writer,
            Value value,
            JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            foreach (KeyValuePair<string, object?> pair in value._extraProperties)
            {
                writer.WritePropertyName(pair.Key);
                JsonSerializer.Serialize<object?>(writer, pair.Value, options);
            }

            writer.WriteEndObject();
        }
    }

    /// <summary>
    /// Stored record as a flat name-to-value bag, with the same access paths as Bindings.
    /// </summary>
    [JsonConverter(typeof(ValueConverter))]
    public class Value : DynamicObject,
        IEnumerable<KeyValuePair<string, object?>>
    {
        internal Dictionary<string, object?> _extraProperties = new Dictionary<string, object?>();

        public object? this[string key] {
            set => _extraProperties[key] = value;
            get => _extraProperties[key];
        }

        public IEnumerator<KeyValuePair<string, object?>> GetEnumerator()
            => _extraProperties.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
            => _extraProperties.GetEnumerator();

        public override bool TryGetMember(GetMemberBinder binder, out object? result)
            => _extraProperties.TryGetValue(binder.Name, out result);

        public override bool TrySetMember(SetMemberBinder binder, object? value)
        {
            _extraProperties[binder.Name] = value;
            return true;
        }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    /// <summary>
    /// Inside GOSIndexedDBTypes this non-generic name refers to this class, while
    /// KeyValuePair&lt;string, object?&gt; still resolves to the generic system type because the
    /// type-argument count differs.
    /// </summary>
    public class KeyValuePair
    {
        public KeyValuePair(Key key, Value value)
        {
            Key = key;
            Value = value;
        }

        public Key Key { get; private set; }

        public Value Value { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    /// <summary>
    /// Value is required. Key and FullTextIndexKeyPaths are optional and written only when Some.
    /// </summary>
    public class SetRequest
    {
        public SetRequest(string connectionId, string objectStoreName, Value value, Option<Key> key, Option<string[]?> fullTextIndexKeyPaths)
        {
            ConnectionId = connectionId;
            ObjectStoreName = objectStoreName;
            Value = value;
            Key = key;
            FullTextIndexKeyPaths = fullTextIndexKeyPaths;
        }

        public string ConnectionId { get; private set; }

        public string ObjectStoreName { get; private set; }

        public Value Value { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<Key> Key { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<string[]?> FullTextIndexKeyPaths { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    /// <summary>
    /// Returns the record's key as a Key object.
    /// </summary>
    public class SetResponse
    {
        public SetResponse(Key key)
        {
            Key = key;
        }

        public Key Key { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    /// <summary>
    /// Carries the raw query string for a full-text search, with no parsing here.
    /// </summary>
    public class FullTextSearch
    {
        public FullTextSearch(string query)
        {
            Query = query;
        }

        public string Query { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    /// <summary>
    /// Bounds are ints, and either one may be left None to leave that side of the range open.
    /// </summary>
    public class IndexRangeSearch
    {
        public IndexRangeSearch(string indexName, Option<int> lowerBound, Option<int> upperBound)
        {
            IndexName = indexName;
            LowerBound = lowerBound;
            UpperBound = upperBound;
        }

        public string IndexName { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<int> LowerBound { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<int> UpperBound { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    /// <summary>
    /// Bundles five optional selectors. None of them is required and no combination is checked
    /// here, so an all-None query is written as {}.
    /// </summary>
    public class Query
    {
        public Query(Option<Key> key, Option<string> keyPrefix, Option<FullTextSearch> search, Option<IndexRangeSearch> range, Option<int> limit)
        {
            Key = key;
            KeyPrefix = keyPrefix;
            Search = search;
            Range = range;
            Limit = limit;
        }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<Key> Key { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<string> KeyPrefix { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<FullTextSearch> Search { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<IndexRangeSearch> Range { get; private set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Option<int> Limit { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    /// <summary>
    /// All three fields are required. Query is nested as its own object.
    /// </summary>
    public class GetRequest
    {
        public GetRequest(string connectionId, string objectStoreName, Query query)
        {
            ConnectionId = connectionId;
            ObjectStoreName = objectStoreName;
            Query = query;
        }

        public string ConnectionId { get; private set; }

        public string ObjectStoreName { get; private set; }

        public Query Query { get; private set; }
    }
} }

namespace Elvera.Gos.Sdk { public static partial class GOSIndexedDBTypes
{
    /// <summary>
    /// Results is always written, even when the array is empty; each entry pairs a Key with its
    /// Value.
    /// </summary>
    public class GetResponse
    {
        public GetResponse(KeyValuePair[] results)
        {
            Results = results;
        }

        public KeyValuePair[] Results { get; private set; }
    }
} }
