/*
 * Converts between JSON text and typed RPC messages. Parse reads id, type, action and data, and
 * builds a GOSRequest, or for responses a GOSResponse holding either the inner data or a
 * GOSRPCError; any other shape yields null. Format does the reverse into nested dictionaries ready
 * for serialization, reducing a failure to its error message. GOSRPCError recovers that message
 * from either a JSON object or a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// Exception carrying the raw error payload of a failed response.
    /// </summary>
    public class GOSRPCError : Exception
    {
        public object Error { get; }

        public GOSRPCError(object error)
        {
            Error = error;
        }

        public override string Message
        {
            get
            {
                // Looks for errorMessage at the top level, then under data; for
                // {"status":"failure","data":{"errorMessage":"x"}} the top lookup is null and the
                // nested one gives "x".
                if (Error is JsonObject obj &&
                    (obj["errorMessage"] ?? (obj["data"] as JsonObject)?["errorMessage"]) is JsonValue messageValue &&
                    messageValue.TryGetValue<string>(out var nodeMessage))
                {
                    return nodeMessage;
                }

                // Dictionary form; a non-string errorMessage falls through to the default text.
                if (Error is Dictionary<string, object> dict && 
                    dict.TryGetValue("errorMessage", out var errorMessage))
                {
                    if (errorMessage is string messageStr)
                    {
                        return messageStr;
                    }
                }
                
                return "No message provided";
            }
        }
    }

    public abstract class GOSRPCMessage
    {
        public static GOSRPCMessage? Parse(string message)
        {
            // Invalid JSON makes JsonNode.Parse throw; the text null gives a null node, and every
            // field below then reads as null, so the method returns null.
            JsonNode? json = JsonNode.Parse(message); ;

            string? id = json?["id"]?.ToString();
            string? action = json?["action"]?.ToString();
            string? type = json?["type"]?.ToString();
            // A missing or JSON-null data field becomes an empty object, so a request always
            // carries a payload.
            JsonNode? data = json?["data"] ?? new JsonObject();

            switch (type)
            {
                // A request needs a non-empty action; a missing id stays null.
                case "request" when !string.IsNullOrEmpty(action):
                    return new GOSRequest(id, action, data);

                // For responses, data holds status and the real result; a missing action or
                // status, or a status other than success or failure, returns null.
                case "response" when data != null:
                    var status = data["status"]?.ToString();
                    if (!string.IsNullOrEmpty(action) && !string.IsNullOrEmpty(status))
                    {
                        switch (status)
                        {
                            case "success":
                                // Success carries the inner data node, which is null when data has
                                // no data field.
                                return new GOSResponse(id, action, GOSResult<object, Exception>.Success(data["data"]));

                            case "failure":
                                // Failure keeps the whole status object as the error, so
                                // GOSRPCError.Message finds errorMessage under its data field.
                                return new GOSResponse(id, action, GOSResult<object, Exception>.Failure(new GOSRPCError(data)));
                        }
                    }
                    break;
            }

            return null;
        }

        /// <summary>
        /// Returns null for a response without a payload and for any other subclass.
        /// </summary>
        public Dictionary<string, object> Format()
        {
            switch (this)
            {
                case GOSRequest request:
                    return new Dictionary<string, object>
                    {
                        { "id", request.Id },
                        { "type", "request" },
                        { "action", request.Action },
                        { "data", request.Payload }
                    };

                case GOSResponse response:
                    var res = response.Payload;
                    if (res != null && res.IsSuccess)
                    {
                        // The success value is placed unchanged under data.data, the same place
                        // Parse reads it from.
                        return new Dictionary<string, object>
                        {
                            { "id", response.Id },
                            { "type", "response" },
                            { "action", response.Action },
                            {
                                "data", new Dictionary<string, object>
                                {
                                    { "status", "success" },
                                    { "data", res.SuccessValue }
                                }
                            }
                        };
                    }

                    if (res != null && res.IsFailure)
                    {
                        // Only the exception's Message is sent, so parsing this back gives a
                        // GOSRPCError with the same Message but not the original exception type.
                        return new Dictionary<string, object>
                        {
                            { "id", response.Id },
                            { "type", "response" },
                            { "action", response.Action },
                            {
                                "data", new Dictionary<string, object>
                                {
                                    { "status", "failure" },
                                    {
                                        "data", new Dictionary<string, object>
                                        {
                                            { "errorMessage", res.FailureValue.Message }
                                        }
                                    }
                                }
                            }
                        };
                    }
                    break;
            }

            return null;
        }
    }

    public class GOSRequest : GOSRPCMessage
    {
        public string Id { get; }
        public string Action { get; }
        public object Payload { get; }
        /// <summary>
        /// Fixed by the constructor: true here, false in GOSResponse.
        /// </summary>
        public bool IsRequest { get; }

        public bool IsResponse => !IsRequest;

        public GOSRequest(string id, string action, object payload)
        {
            Id = id;
            Action = action;
            Payload = payload;
            IsRequest = true;
        }
    }

    public class GOSResponse : GOSRPCMessage
    {
        public string Id { get; }
        public string Action { get; }
        public GOSResult<object, Exception> Payload { get; }
        public bool IsRequest { get; }

        public bool IsResponse => !IsRequest;

        public GOSResponse(string id, string action, GOSResult<object, Exception> payload)
        {
            Id = id;
            Action = action;
            Payload = payload;
            IsRequest = false;
        }
    }

    /// <summary>
    /// Carries an incoming request's action and payload together with the callback that delivers
    /// its result.
    /// </summary>
    public class GOSRPCMessageReceivedEventArgs
    {
        public string Action { get; }
        public object Payload { get; }
        public Action<GOSResult<object, Exception>> CompletionHandler { get; }

        public GOSRPCMessageReceivedEventArgs(string action, object payload, Action<GOSResult<object, Exception>> completionHandler)
        {
            Action = action;
            Payload = payload;
            CompletionHandler = completionHandler;
        }
    }
}
