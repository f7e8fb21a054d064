using System;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace Elvera.Gos.Sdk
{
	/// <summary>
	/// Base for receiving services. Subclasses override SendMessage to route actions to methods of
	/// the wrapped implementation.
	/// </summary>
	public class GOSComponentService<TAppletSideAPI> : IGOSMessageHandler {
		readonly TAppletSideAPI _implementation;
	
	 	protected GOSComponentService(TAppletSideAPI implementation) {
			_implementation = implementation;
		}
	
		/// <summary>
		/// Subclasses must override this; calling the base version always throws.
		/// </summary>
		public virtual void SendMessage(String action, Object? payload, Action<GOSResult<Object?, Exception>> completionHandler) {
			throw new Exception("SendMessage isn't implemented in this base class.");
		}
		
		protected void DispatchMessage<TRequest, TResponse>(
			 Func<TAppletSideAPI, Action<TRequest, Action<GOSResult<TResponse, Exception>>>> handler,
			 Object request,
			 Action<GOSResult<Object?, Exception>> completionHandler) {
			 try {
				// NOTE: .net can't cast from [object Object] to the desired Request Type, even if shape is matching, because they are two different types
				// So we need to deserialize it
				TRequest requestModel = (TRequest)JsonSerializer.Deserialize<TRequest>((JsonNode)request!, GOSJsonSerializerOptions.SystemTextJsonSerializerOptions)!;
			 	handler(_implementation)(
					requestModel,
					(GOSResult<TResponse, Exception> result) => {
						if (result.IsSuccess) {
							try {
								// If completionHandler throws on success, it is called a second
								// time with the failure, so handlers can see two calls for one
								// message.
								completionHandler(GOSResult<Object?, Exception>.Success(result.SuccessValue));
							} catch (Exception ex) {
								completionHandler(GOSResult<Object?, Exception>.Failure(ex));
							}
						} else {
							var exception = result.FailureValue!;
							completionHandler(GOSResult<Object?, Exception>.Failure(exception));
						}
				});
			}catch (Exception ex) {
				// NOTE: triggering directly completionHandler can introduce a cylce in putting host messages on the applet side, Task.Run breaks the cylce, in terms of stack
				Task.Run(() => {
					completionHandler(GOSResult<Object?, Exception>.Failure(ex));
				});
			}
			 
		}
		
		protected void UnknownMessage( String action, Object? request, Action<GOSResult<Object?, Exception>> completionHandler) {
			completionHandler(GOSResult<Object?, Exception>.Failure(new Exception($"❌ Unknown message: {action}")));
		}
	}
}
