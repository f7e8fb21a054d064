using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    /// <summary>
    /// A message exchanged over the protocol; reading picks the concrete class by its "action".
    /// </summary>
    [JsonConverter(typeof(MessageJsonConverter))]
    public abstract class Message : ProtocolMessage
    {
        // Each message lists ProtocolMessage again with its own settable Id, which this reads.
        [JsonPropertyName("id")]
        public int Id => ((ProtocolMessage)this).Id;
    }

    public class MessageJsonConverter : JsonConverter<Message>
    {
        public override Message Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // The copy stays at the object's start; ParseValue moves the original past the object.
            var readerClone = reader;
            var action = JsonDocument.ParseValue(ref reader).RootElement.GetProperty("action").GetString();

            // Each case must match the Action_ of its class. An unknown or null action throws
            // ArgumentException.
            switch (action)
            {
                case "cheetah:generate": return JsonSerializer.Deserialize<MessageCheetahGenerate>(ref readerClone, options);
                case "cheetah:generatedChunk": return JsonSerializer.Deserialize<MessageCheetahGeneratedChunk>(ref readerClone, options);
                case "cheetah:generatedResult": return JsonSerializer.Deserialize<MessageCheetahGeneratedResult>(ref readerClone, options);
                case "cheetah:endSession": return JsonSerializer.Deserialize<MessageEndSession>(ref readerClone, options);
                case "cheetah:feedback": return JsonSerializer.Deserialize<MessageFeedback>(ref readerClone, options);
                case "cheetah:getState": return JsonSerializer.Deserialize<MessageGetState>(ref readerClone, options);
                case "cheetah:getUsage": return JsonSerializer.Deserialize<MessageGetUsage>(ref readerClone, options);
                case "cheetah:getUserState": return JsonSerializer.Deserialize<MessageGetUserState>(ref readerClone, options);
                case "cheetah:interrupt": return JsonSerializer.Deserialize<MessageInterrupt>(ref readerClone, options);
                case "cheetah:invalidateContext": return JsonSerializer.Deserialize<MessageInvalidateContext>(ref readerClone, options);
                case "cheetah:result": return JsonSerializer.Deserialize<MessageResult>(ref readerClone, options);
                case "cheetah:searchReferences": return JsonSerializer.Deserialize<MessageSearchReferences>(ref readerClone, options);
                case "cheetah:searchReferencesResult": return JsonSerializer.Deserialize<MessageSearchReferencesResult>(ref readerClone, options);
                case "cheetah:setContext": return JsonSerializer.Deserialize<MessageSetContext>(ref readerClone, options);
                case "cheetah:setHistory": return JsonSerializer.Deserialize<MessageSetHistory>(ref readerClone, options);
                case "cheetah:setUserState": return JsonSerializer.Deserialize<MessageSetUserState>(ref readerClone, options);
                case "cheetah:setVoice": return JsonSerializer.Deserialize<MessageSetVoice>(ref readerClone, options);
                case "cheetah:setVoiceProfile": return JsonSerializer.Deserialize<MessageSetVoiceProfile>(ref readerClone, options);
                case "cheetah:startSession": return JsonSerializer.Deserialize<MessageStartSession>(ref readerClone, options);
                case "cheetah:updateState": return JsonSerializer.Deserialize<MessageUpdateState>(ref readerClone, options);
                case "cheetah:usageInfo": return JsonSerializer.Deserialize<MessageUsageInfo>(ref readerClone, options);
                default: throw new ArgumentException($"Bad Action_ value: {action}");
            }
        }

        public override void Write(Utf8JsonWriter writer, Message value, JsonSerializerOptions options)
        {
            // Writing by runtime type writes the subclass's own members, its "action" among them.
            JsonSerializer.Serialize(writer, value, value.GetType(), options);
        }
    }
}
