/*
 * Wraps an IGOSMessageHandler so callers can send a typed request under an action name and get a
 * typed response back. SendMessage passes the request on, deserializes the untyped success value
 * from a JsonNode into Response using the shared serializer options, and reports a transport
 * failure, a deserialization error or a synchronous throw as a wrapped Exception through the same
 * completion handler.
 */
using System;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Elvera.Gos.Sdk;

namespace Elvera.Gos.Sdk
{
	public class GOSComponentClient
	{
		IGOSMessageHandler _messageHandler;
		public GOSComponentClient(IGOSMessageHandler messageHandler)
		{
			_messageHandler = messageHandler;
		}
	
		public IGOSMessageHandler GetMessageHandler() {
			return _messageHandler;
		}
		
		public void SendMessage<Request, Response>(string action, Request request, Action<GOSResult<Response, Exception>> completionHandler)
		{
			try
			{
				_messageHandler.SendMessage(action, request, (result) => {
					// A failed transport result skips deserialization, and its FailureValue
					// becomes the inner exception.
					if (!result.IsSuccess) {
						completionHandler(GOSResult<Response, Exception>.Failure(new Exception($"❌ GOSComponentClient.SendMessage: failure out of the gate for: {action}", result.FailureValue)));
						return;
					}
					try {
						// The success value must be a JsonNode; any other type makes this cast
						// throw and is reported by the catch below.
						Response response = (Response)JsonSerializer.Deserialize<Response>((JsonNode)result.SuccessValue!, GOSJsonSerializerOptions.SystemTextJsonSerializerOptions)!;
						completionHandler(GOSResult<Response, Exception>.Success(response));
					} catch (Exception ex) {
						// The message formatter also reads SuccessValue as a GOSResult when it is one;
						// otherwise that part of the message is left empty.
						completionHandler(GOSResult<Response, Exception>.Failure(new Exception($"❌ GOSComponentClient.SendMessage: failure for: {action}, during deserializing? result.SuccessValue: {result.SuccessValue}, ((GOSResult<Response, Exception>)result.SuccessValue).SuccessValue: {(result.SuccessValue is GOSResult<Response, Exception> gosResult ? (object?)gosResult.SuccessValue : null)}",ex)));
					}
				});
			}
			catch (Exception ex)
			{ 
				// Reached when the handler's SendMessage throws synchronously, so the caller gets
				// a failure result instead of an exception.
				completionHandler(GOSResult<Response, Exception>.Failure(new Exception($"❌ ❌ ❌ GOSComponentClient.SendMessage: failure for: {action}", ex)));
			}
		}
	}
}
