using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Elvera.Services.CoreApi.Models
{
    /// <summary>
    /// Converts quill operation's JSON representation into quill operation object.
    /// </summary>
    public class QuillOperationConverter : JsonConverter<QuillOperation>
    {
        /// <summary>
        /// Gets a value indicating whether this instance can read.
        /// </summary>
        /// <value><c>true</c> if this instance can read; otherwise, <c>false</c>.</value>
        public override bool CanRead => true;

        /// <summary>
        /// Gets a value indicating whether this instance can write.
        /// </summary>
        /// <value><c>true</c> if this instance can write; otherwise, <c>false</c>.</value>
        public override bool CanWrite => false;

        /// <summary>
        /// Reads and converts the JSON to quill operation.
        /// </summary>
        /// <param name="reader">The <see cref="JsonReader"/> to read from.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="existingValue">The existing value of object being read.</param>
        /// <param name="hasExistingValue">The has existing value.</param>
        /// <param name="serializer">The calling serializer.</param>
        /// <exception cref="InvalidOperationException">Failed to parse delta: invalid operation content.
        /// or
        /// Failed to parse delta: operation not specified.</exception>
        public override QuillOperation ReadJson(JsonReader reader, Type objectType, QuillOperation existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // The whole operation object is loaded first, so keys may appear in any order.
            var obj = JObject.Load(reader);
            // A missing attributes key gives default attributes instead of null.
            var attributes = obj.GetValue("attributes")?.ToObject<QuillAttributes>(serializer) ?? new QuillAttributes();
            // Insert is checked before delete and retain, so an object that has several of these
            // keys is treated as an insert.
            if (obj["insert"] is var insertToken && insertToken != null)
            {
                if (insertToken.Type == JTokenType.String)
                {
                    return new QuillInsertOperation(new QuillTextContent(insertToken.ToString()), attributes);
                }
                else if (insertToken.Type == JTokenType.Object)
                {
                    // An image wins over a video when both are present; an empty URL string counts
                    // as missing.
                    if (insertToken.Value<string>("image") is string image && !string.IsNullOrEmpty(image))
                    {
                        // A relative or malformed URL throws UriFormatException from the Uri
                        // constructor.
                        return new QuillInsertOperation(new QuillImageContent(new Uri(image)), attributes);
                    }
                    if (insertToken.Value<string>("video") is string video && !string.IsNullOrEmpty(video))
                    {
                        return new QuillInsertOperation(new QuillVideoContent(new Uri(video)), attributes);
                    }
                }

                // Only a string or an object with an image or video counts as insert content;
                // numbers, arrays and unknown embeds fail.
                throw new InvalidOperationException("Failed to parse delta: invalid operation content.");
            }
            else if (obj.Value<int?>("delete") is int deleteLength)
            {
                return new QuillDeleteOperation(deleteLength, attributes);
            }
            else if (obj.Value<int?>("retain") is int retainLength)
            {
                return new QuillRetainOperation(retainLength, attributes);
            }

            throw new InvalidOperationException("Failed to parse delta: operation not specified.");
        }

        /// <summary>
        /// Writes the quill operation as JSON.
        /// </summary>
        /// <param name="writer">The <see cref="JsonWriter"/> to write to.</param>
        /// <param name="value">The value.</param>
        /// <param name="serializer">The calling serializer.</param>
        /// <exception cref="NotSupportedException">Serializing of quill operations is not supported.</exception>
        public override void WriteJson(JsonWriter writer, QuillOperation value, JsonSerializer serializer)
        {
            // CanWrite is false, so Json.NET does not call this method; operations serialize with
            // default property handling.
            throw new NotSupportedException();
        }
    }
}
