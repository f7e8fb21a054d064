using System;
using Elvera.Batteries.Errors;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Xunit;

namespace Elvera.Tests.Json
{
    public class JsonReadingTests
    {
        private sealed class Item
        {
            public string Name; public int Count; public FSharpOption<double> Price; public FSharpList<string> Tags; public Version Version;
        }

        private static FSharpFunc<T, JsonReader<R>> F<T, R>(Func<T, JsonReader<R>> f) => FSharpFunc<T, JsonReader<R>>.FromConverter(x => f(x));

        // The way the add-in's readers are written: readJson's Bind over JsonR field readers.
        private static readonly JsonReader<Item> ItemReader =
            AutoOpens.readJson.Bind(JsonR.field("name", JsonR.@string), F<string, Item>(name =>
            AutoOpens.readJson.Bind(JsonR.field("count", JsonR.@int), F<int, Item>(count =>
            AutoOpens.readJson.Bind(JsonR.optOptionField("price", JsonR.@float), F<FSharpOption<double>, Item>(price =>
            AutoOpens.readJson.Bind(JsonR.field("tags", JsonR.listOf(JsonR.@string)), F<FSharpList<string>, Item>(tags =>
            AutoOpens.readJson.Bind(JsonR.field("version", JsonR.version), F<Version, Item>(version =>
            AutoOpens.readJson.Return(new Item { Name = name, Count = count, Price = price, Tags = tags, Version = version })))))))))));

        [Fact]
        public void ReadsDocumentIntoTypedValuesAndNamesTheFailingField()
        {
            var ok = JsonR.readString(ItemReader, "{\"name\":\"pen\",\"count\":3,\"price\":null,\"tags\":[\"a\",\"b\"],\"version\":[1,2,3]}");
            var item = ((Result<Item, JsonError>.Ok)ok).Item;
            Assert.Equal("pen", item.Name);
            Assert.Equal(3, item.Count);
            Assert.Null(item.Price);
            Assert.Equal(new[] { "a", "b" }, item.Tags);
            Assert.Equal(new Version(1, 2, 3), item.Version);

            var missing = JsonR.readString(ItemReader, "{\"name\":\"pen\"}");
            var noSuchField = Assert.IsType<JsonError.NoSuchField>(((Result<Item, JsonError>.Error)missing).Item);
            Assert.Equal("count", noSuchField.Item1);
            Assert.True(noSuchField.Item2.Item.ContainsKey("name"));

            var wrongType = JsonR.readString(ItemReader, "{\"name\":7,\"count\":3}");
            var unexpected = Assert.IsType<JsonError.UnexpectedValue>(((Result<Item, JsonError>.Error)wrongType).Item);
            Assert.Equal("string", unexpected.Item1);
            Assert.Equal(JsonValue.NewInteger(7), unexpected.Item2);
        }

        private static JsonError ErrorOf<T>(Result<T, JsonError> r) => ((Result<T, JsonError>.Error)r).Item;
        private static T OkOf<T>(Result<T, JsonError> r) => ((Result<T, JsonError>.Ok)r).Item;

        [Fact]
        public void MalformedTextIsAnErrorWithMessageAndSerializeWritesItBack()
        {
            Assert.IsType<JsonError.ErrorWithMessage>(ErrorOf(JsonValue.deserialize("{\"a\":")));
            Assert.IsType<JsonError.ErrorWithMessage>(ErrorOf(JsonValue.deserialize("[1] 2")));

            var text = "{\"a\":[1,2.5,\"x\",true,null],\"b\":{\"c\":\"2020-01-01T00:00:00\"}}";
            Assert.Equal(text, JsonValue.serialize(OkOf(JsonValue.deserialize(text))));
        }

        [Fact]
        public void NumbersAreCheckedAgainstTheirType()
        {
            Assert.Equal("int32", ((JsonError.UnexpectedValue)ErrorOf(JsonR.readString(JsonR.@int, "3000000000"))).Item1);
            Assert.Equal(3000000000L, OkOf(JsonR.readString(JsonR.int64, "3000000000")));
            Assert.Equal(2.0, OkOf(JsonR.readString(JsonR.@float, "2")));
            Assert.Equal(12, OkOf(JsonR.readString(JsonR.Weak.@int, "\"12\"")));
            Assert.Equal("stringly bool", ((JsonError.UnexpectedValue)ErrorOf(JsonR.readString(JsonR.Weak.@bool, "\"yes\""))).Item1);
        }

        [Fact]
        public void OptionalFieldsTellMissingFromNullFromWrong()
        {
            var opt = JsonR.optOptionField("n", JsonR.@int);
            Assert.Null(OkOf(JsonR.readString(opt, "{}")));
            Assert.Null(OkOf(JsonR.readString(opt, "{\"n\":null}")));
            Assert.IsType<JsonError.UnexpectedValue>(ErrorOf(JsonR.readString(opt, "{\"n\":\"x\"}")));

            var tried = JsonR.tryField("n", JsonR.@int);
            Assert.Null(OkOf(JsonR.readString(tried, "{\"n\":\"x\"}")));
            Assert.Equal(4, OkOf(JsonR.readString(tried, "{\"n\":4}")).Value);
        }

        [Fact]
        public void VersionAndDateTimeReadersAcceptTheirForms()
        {
            Assert.Equal(new Version(1, 2), OkOf(JsonR.readString(JsonR.version, "[1,2,-1,-1]")));
            Assert.Equal(new Version(4, 5, 6, 7), OkOf(JsonR.readString(JsonR.version, "\"4.5.6.7\"")));
            Assert.IsType<JsonError.UnexpectedValue>(ErrorOf(JsonR.readString(JsonR.version, "[1]")));
            Assert.Equal(new DateTime(2020, 1, 2), OkOf(JsonR.readString(JsonR.dateTime, "\"2020-01-02\"")).Date);
            Assert.Equal(".NET DateTime", ((JsonError.UnexpectedValue)ErrorOf(JsonR.readString(JsonR.dateTime, "\"soon\""))).Item1);
        }

        [Fact]
        public void ToExceptionPrintsTheError()
        {
            var e = JsonError.toException.Invoke(JsonError.NewUnexpectedValue("string", JsonValue.NewInteger(7)));
            Assert.Contains("UnexpectedValue", e.Message);
            Assert.Contains("\"string\"", e.Message);
        }

        [Fact]
        public void Base36TextOfANegativeNumberCarriesItsSign()
        {
            Assert.Equal("-z", global::AlertJson.JsonReaderFactories.ToBase36String(-35));
        }
    }
}
