/*
 * Turns Quill-style delta operations from JSON into structs and fills in the text that delete and
 * retain operations cover. The converter loads one JSON object and checks for an insert key, then
 * delete, then retain, and attaches the optional attributes to the first match. Writing goes
 * through the default serializer path, because the converter reports CanWrite as false.
 * PopulateText walks an operation array in order and moves a position through the source text.
 * Each delete or retain gets the substring it spans, while inserts leave the position where it is.
 */
using System;
using Elvera.Services.CoreApi.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Elvera.Services.CoreApi.Models
{
    public class QuillTextOperationConverter : JsonConverter<QuillTextOperation>
    {
        public override bool CanRead => true;
        public override bool CanWrite => false;

        public override QuillTextOperation ReadJson(
            JsonReader reader,
            Type objectType,
            QuillTextOperation existingValue,
            bool hasExistingValue,
            JsonSerializer serializer
        )
        {
            // The whole object is loaded first so the keys can be probed in a fixed order whatever
            // order they have in the JSON.
            var deltaJson = JObject.Load(reader);
            // A missing key casts to null and falls through to the delete check, so an object
            // holding both insert and delete is read as an insert.
            var insert = (string)deltaJson.Property("insert");
            if (insert != null)
            {
                // Length counts UTF-16 chars of the inserted string, and an absent attributes
                // object leaves Attributes at its default.
                return new QuillTextOperation
                {
                    Type = QuillOperationType.Insert,
                    Text = insert,
                    Length = insert.Length,
                    Attributes = deltaJson
                        .GetValue("attributes")
                        ?.ToObject<QuillOperationAttributes>(serializer) ?? default
                };
            }

            var delete = (int?)deltaJson.Property("delete");
            if (delete.HasValue)
            {
                return new QuillTextOperation
                {
                    Type = QuillOperationType.Delete,
                    Length = delete.Value,
                    Attributes = deltaJson
                        .GetValue("attributes")
                        ?.ToObject<QuillOperationAttributes>(serializer) ?? default
                };
            }

            var retain = (int?)deltaJson.Property("retain");
            if (retain.HasValue)
            {
                return new QuillTextOperation
                {
                    Type = QuillOperationType.Retain,
                    Length = retain.Value,
                    Attributes = deltaJson
                        .GetValue("attributes")
                        ?.ToObject<QuillOperationAttributes>(serializer) ?? default
                };
            }

            // Reached only when none of insert, delete or retain is present.
            throw new InvalidOperationException("Failed to parse delta: operation not specified.");
        }

        public override void WriteJson(JsonWriter writer, QuillTextOperation value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }

    [JsonConverter(typeof(QuillTextOperationConverter))]
    public struct QuillTextOperation
    {
        public QuillOperationType Type;
        public int Length;
        public string Text;
        public QuillOperationAttributes Attributes;

        /// <summary>
        /// Example: with operations [retain 3, insert "x", delete 2], text "abcdef" and position 0,
        /// the retain gets "abc", the insert is skipped, and the delete gets "de". A span running
        /// past the end of text makes Substring throw.
        /// </summary>
        public static void PopulateText(QuillTextOperation[] operations, string text, int position)
        {
            for (var i = 0; i < operations.Length; ++i)
            {
                switch (operations[i].Type)
                {
                    case QuillOperationType.Delete:
                    case QuillOperationType.Retain:
                        operations[i].Text = text.Substring(position, operations[i].Length);
                        position += operations[i].Length;
                        break;
                }
            }
        }
    }

    public struct QuillOperationAttributes
    {
        public QuillSignificance Type;
    }
}
