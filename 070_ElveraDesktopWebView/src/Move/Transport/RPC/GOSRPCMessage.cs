/*
 * Turns RPC messages between JSON text and typed request and response objects. Parse reads a JSON
 * object with id, type, action and data fields and returns a GOSRequest or GOSResponse, or null
 * when the fields do not fit either. Format builds dictionaries that serialize back to the same
 * shape. A failure response carries its error under data.data.errorMessage, which is the path
 * GOSRPCError reads back.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using Elvera.Gos.Sdk;

namespace Elvera.Desktop.WebView.Move.Transport.RPC
{
    public abstract class GOSRPCMessage
    {
        public abstract Dictionary<string,object>? Format();

        /// <summary>
        /// Bad text throws JsonException. Non-object JSON, such as an array, makes the indexers
        /// throw InvalidOperationException. The RPC transport catches both.
        /// </summary>
        public static GOSRPCMessage? Parse(string message)
        {
            var json = JsonNode.Parse(message);
            // ToString gives a string value without quotes and other values as JSON text, so an id
            // of 5 reads as "5". A missing id is passed on as null.
            var id = json?["id"]?.ToString();
            var action = json?["action"]?.ToString();
            var type = json?["type"]?.ToString();

            // A missing data field becomes an empty object, so a response without data has no
            // status and parses to null.
            var payload = json?["data"] ?? new JsonObject();

            switch (type)
            {
                case "request":
                    // A request needs a non-empty action. Any other case, including an unknown
                    // type, falls through to null.
                    if (!string.IsNullOrEmpty(action))
                    {
                        return new GOSRequest(id!, action!, payload);
                    }
                    break;
                case "response":
                    // Example:
                    // {"id":"3","type":"response","action":"open","data":{"status":"failure","data":{"errorMessage":"x"}}}
                    // gives a failed response whose error message is "x".
                    var status = payload?["status"]?.ToString();
                    if (!string.IsNullOrEmpty(action) && !string.IsNullOrEmpty(status))
                    {
                        switch (status)
                        {
                            case "success":
                                // The nested data, without the status field, becomes the
                                // success value.
                                return new GOSResponse(id!, action!, GOSResult<object, Exception>.Success(payload["data"]));

                            case "failure":
                                return new GOSResponse(id!, action!, GOSResult<object, Exception>.Failure(new GOSRPCError(payload)));
                        }
                    }
                    break;
            }
            return null;
        }
    }

    public class GOSRequest: GOSRPCMessage
    {
        public GOSRequest(string id, string action, object payload)
        {
            Id = id;
            Action = action;
            Payload = payload;
            IsRequest = true;
        }

        public string Id { get; }
        public string Action { get; }
        public object Payload { get; }

        public bool IsRequest { get; }
        public bool IsResponse => !IsRequest;

        public override Dictionary<string,object>? Format()
        {
            return new Dictionary<string,object>()
            {
                { "id", Id },
                { "type", "request" },
                { "action", Action },
                { "data", Payload }
            };
        }
    }

    public class GOSResponse: GOSRPCMessage
    {
        public GOSResponse(string id, string action, GOSResult<object, Exception> payload)
        {
            Id = id;
            Action = action;
            Payload = payload;
            IsRequest = false;
        }

        public string Id { get; }
        public string Action { get; }
        public GOSResult<object, Exception> Payload { get; }

        public bool IsRequest { get; }
        public bool IsResponse => !IsRequest;

        public override Dictionary<string,object>? Format()
        {
            // A null payload, or one that is neither success nor failure, formats to null.
            if (Payload == null) {
                return null;
            } else if (Payload.IsSuccess) {
                return new Dictionary<string, object>()
                {
                    { "id", Id },
                    { "type", "response" },
                    { "action", Action },
                    { "data", new Dictionary<string, object>()
                        { 
                            { "status", "success" }, 
                            { "data", Payload.SuccessValue! } 
                        }
                    }
                };
            } else if (Payload.IsFailure) {
                return new Dictionary<string, object>()
                {
                    { "id", Id },
                    { "type", "response" },
                    { "action", Action },
                    { "data", new Dictionary<string, object>() {
                            { "status", "failure" },
                            { "data", new Dictionary<string, object>() {
                                { "errorMessage", Payload.FailureValue!.Message }
                                }
                            }
                        }
                    }
                };
            } else {
                return null;
            }
        }
    }
}
