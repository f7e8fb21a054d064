using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Logging;
using Elvera.Common.Serialization.Json;

namespace Elvera.Desktop.WebView.Interfaces;

/// <summary>
/// Two-way message handler between .Net and WebView Cheetah version.
/// It relies heavily on JSON searilization.
/// There are 2 types of messages: request and response. 
/// .Net sends requests to WebView and WebView sends resposes to requests. 
/// WebView sends requests to .Net and .Net sends responses to requests.
///
/// Protocol:
/// MessageType == request 
///        id -- uuid string 
///        action --> some particular action name 
///        data - arbitraty json data
///
/// MessageType == Response
///        id --> request id from Request that is being responded to 
///        action --> particular action name taken directly from request 
///        data - is json data with specific structure: 
///                   status: failure | success,
///                   errorMessage - in case of failure
///                   or
///                   payload (if applicable) --> object containing data specific to the particular action. Basically, a response to that particular action
/// </summary>
public class CheetahWebViewCommunicator
{
    /// <summary>
    /// Shared by every request and response this class writes. Properties go out camel-cased (Id
    /// becomes "id"), null members are left out, and IncludeFields lets the public Type fields on
    /// the message classes be written as "type".
    /// </summary>
    public static readonly JsonSerializerOptions
        SystemTextJsonSerializerOptions = new() 
            { 
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                PropertyNameCaseInsensitive = true,
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
                IncludeFields = true, 
                Converters =
                    {
                        new OptionJsonConverter(),
                    } 
            };
    /// <summary>
    /// One handler per action. A second subscription to the same action throws rather than
    /// replacing the first.
    /// </summary>
    private readonly Dictionary<string, Action<string, JsonNode>> _actionToHandlerDictionary = new();

    private static readonly ILogger _logger = LoggingManager.GetLogger<CheetahWebViewCommunicator>();
    /// <summary>
    /// sends message from .Net to WebView
    /// </summary>
    public event Event<string> SendMessageFromNetToWebViewEvent;
    /// <summary>
    /// Common envelope. The web page matches a reply to its request by Id, so a response must reuse
    /// the request's Id unchanged.
    /// </summary>
    public class ProtocolMessage
    {
        public string Id { get; set; }
        public string Action { get; set; }
    }

    public class ResponseMessage : ProtocolMessage
    {
        /// <summary>
        /// A field, not a property, so it is only serialized because IncludeFields is set. It is
        /// written after the inherited Id and Action.
        /// </summary>
        public MessageType Type = MessageType.Response;
        public ResponseData Data { get; set; }
    }

    public class ResponseData
    {
        public MessageStatus Status { get; set; }
        /// <summary>
        /// Carries either a payload or a ResponseFailureData. Being typed as object, it is
        /// serialized by its runtime type, so its own members appear in the JSON.
        /// </summary>
        public object Data { get; set; }
    }

    public class ResponseFailureData 
    {
        public string ErrorMessage { get; set; }
    }

    public class RequestMessage : ProtocolMessage
    {
        public MessageType Type = MessageType.Request;
        public object Data { get; set; }
    }

    public event Event FocusWebViewEvent;
    public void FocusWebview()
    {
        FocusWebViewEvent?.Invoke();
    }

    /// <summary>
    /// routes a protocol message from the client to the handler registered for its action
    /// </summary>
    /// <param name="message"></param>
    public void RouteMessageFromWebViewToNet(string message)
    {
        try
        {
            // Parse throws on malformed text, and a JSON null literal yields null. The
            // null-conditional reads below turn a missing node, "id" or "action" into the no-match
            // branch rather than an exception.
            JsonNode json = JsonNode.Parse(message);
            var id = json?["id"]?.ToString();
            var action = json?["action"]?.ToString();
            // An id or action that is missing or has no registered handler is only logged. Nothing
            // is sent back, so the page gets no reply for that request.
            if (id != null && action != null && _actionToHandlerDictionary.TryGetValue(action, out var handler))
            {
                // The handler receives the whole message, not just "data", and must read its own
                // payload. It also runs inside this try, so its exceptions are logged here rather
                // than reaching the caller.
                handler(id, json);
            }
            else  
            {  
                _logger.LogWebViewInfo("CheetahWebViewCommunicator.RouteMessageFromWebViewToNet: NO MATCH for action: " + action);
            }      
        }
        catch (Exception e)
        {
            _logger.LogWebViewInfo(e, "RouteMessageFromWebViewToNet");
        }
    }
    
    /// <summary>
    /// sends a response to a request from WebView
    /// </summary>
    /// <param name="messageId"></param>
    /// <param name="action"></param>
    /// <param name="status"></param>
    /// <param name="data"></param>
    public void SendResponseToWebView(string messageId, string action, MessageStatus status, object data)
    {
        try
        {
            var message = new ResponseMessage
                { Id = messageId, 
                    Action = action,
                    Data = new ResponseData { Status = status, Data = data }
                };
            var responseJson = JsonSerializer.Serialize(message, SystemTextJsonSerializerOptions);

            // With no subscriber, the serialized response is silently dropped.
            SendMessageFromNetToWebViewEvent?.Invoke(responseJson);        
        }
        catch (Exception e)
        {
            _logger.LogWebViewInfo(e, "SendResponseToWebView, action: " + action);
        }

    }     
    /// <summary>
    /// A fresh GUID becomes the id of each request. This method returns no id, so callers cannot
    /// correlate the page's reply from here.
    /// </summary>
    public void SendRequestToWebView(string action, object data)
    {
        try
        {
            var requestMessage = new RequestMessage
            {
                Id = Guid.NewGuid().ToString(),
                Action = action,
                Data = data,
            };
            var requestJson = JsonSerializer.Serialize(requestMessage, SystemTextJsonSerializerOptions);
            SendMessageFromNetToWebViewEvent?.Invoke(requestJson);
        }
        catch (Exception e)
        {
            _logger.LogWebViewInfo(e, "SendRequestToWebView, action: " + action);
        }
    }

    public void SubscribeToAction(string action, Action<string, JsonNode> handler)
    {
        // Dictionary.Add throws ArgumentException for an action that is already registered, and
        // for a null action.
        _actionToHandlerDictionary.Add(action, handler);
    }

    [JsonConverter(typeof(MessageTypeJsonConverter))]
    public enum MessageType
    {
        [EnumMember(Value = "request")]
        Request,
        [EnumMember(Value = "response")]
        Response
    }
    public class MessageTypeJsonConverter : JsonConverter<MessageType>
    {
        public override MessageType Read(ref Utf8JsonReader reader, System.Type typeToConvert,
            JsonSerializerOptions options)
        {
            var value = JsonSerializer.Deserialize<string>(ref reader, options);
            // Matching is exact and case-sensitive, so "Request" fails. An unknown value throws
            // ArgumentException, not JsonException.
            switch (value)
            {
                case "request": return MessageType.Request;
                case "response": return MessageType.Response;
                default: throw new ArgumentException("Bad MessageType value: " + value);
            }
        }
        public override void Write(Utf8JsonWriter writer, MessageType enumValue, JsonSerializerOptions options)
        {
            // An enum value outside the two names writes nothing, leaving the JSON writer without
            // a value for this property.
            switch (enumValue)
            {
                case MessageType.Request: JsonSerializer.Serialize(writer, "request", options); break;
                case MessageType.Response: JsonSerializer.Serialize(writer, "response", options); break;
            }
        }
    }

    [JsonConverter(typeof(MessageStatusJsonConverter))]
    public enum MessageStatus
    {
        [EnumMember(Value = "success")]
        Success,
        [EnumMember(Value = "failure")]
        Failure,
    }
    public class MessageStatusJsonConverter : JsonConverter<MessageStatus>
    {
        public override MessageStatus Read(ref Utf8JsonReader reader, System.Type typeToConvert,
            JsonSerializerOptions options)
        {
            var value = JsonSerializer.Deserialize<string>(ref reader, options);
            // Same strict, case-sensitive matching as MessageType. Only "success" and "failure"
            // are accepted.
            switch (value)
            {
                case "success": return MessageStatus.Success;
                case "failure": return MessageStatus.Failure;
                default: throw new ArgumentException("Bad MessageStatus value: " + value);
            }
        }
        public override void Write(Utf8JsonWriter writer, MessageStatus enumValue, JsonSerializerOptions options)
        {
            switch (enumValue)
            {
                case MessageStatus.Success: JsonSerializer.Serialize(writer, "success", options); break;
                case MessageStatus.Failure: JsonSerializer.Serialize(writer, "failure", options); break;
            }
        }
    }

}
