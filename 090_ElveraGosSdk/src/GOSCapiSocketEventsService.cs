/*
 * Routes incoming CAPI socket actions to an IGOSCapiSocketEvents implementation. SendMessage
 * matches the action name and hands DispatchMessage a factory that builds a request handler from
 * the implementation. That handler calls the matching interface method and forwards the task's
 * outcome to the completion callback as a GOSResult. Unmatched actions go to UnknownMessage with
 * the original payload and callback.
 */
namespace Elvera.Gos.Sdk
{
    using System;
    using System.Threading.Tasks;

    public sealed class GOSCapiSocketEventsService : GOSComponentService<IGOSCapiSocketEvents>
    {
        public GOSCapiSocketEventsService(IGOSCapiSocketEvents implementation)
            : base(implementation)
        {
        }

        public override void SendMessage(string action, object payload, Action<GOSResult<object, Exception>> completionHandler)
        {
            // A C# switch on a string compares ordinally and is case-sensitive. Each event accepts
            // both the short name and the fully qualified name that the client sends, so
            // "connected" and "applet.capiSocket.connected" reach the same branch.
            switch (action)
            {
                case "messageReceived":
                case "applet.capiSocket.messageReceived":
                    DispatchMessage<GOSCapiSocketEventsTypes.IncomingMessageWrapper, GOSNothing>(
                        (implementation) => (request, completion) =>
                        {
                            var messageTask = implementation.MessageReceived(request);
                            // For a finished task, at most one of the two continuations runs.
                            // t.Result is read only after success, so it does not block.
                            messageTask.ContinueWith((t) => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                            // t.Exception is the task's AggregateException wrapping whatever the
                            // implementation threw, not the inner exception itself.
                            messageTask.ContinueWith((t) => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
                        }, payload, completionHandler);
                    break;
                case "disconnected":
                case "applet.capiSocket.disconnected":
                    DispatchMessage<GOSNothing, GOSNothing>(
                        (implementation) => (request, completion) =>
                        {
                            var messageTask = implementation.Disconnected(request);
                            messageTask.ContinueWith((t) => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                            messageTask.ContinueWith((t) => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
                        }, payload, completionHandler);
                    break;
                case "connected":
                case "applet.capiSocket.connected":
                    DispatchMessage<GOSCapiSocketEventsTypes.ConnectedEvent, GOSNothing>(
                        (implementation) => (request, completion) =>
                        {
                            var messageTask = implementation.Connected(request);
                            messageTask.ContinueWith((t) => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                            messageTask.ContinueWith((t) => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
                        }, payload, completionHandler);
                    break;
                default:
                    UnknownMessage(action, payload, completionHandler);
                    break;
            }
        }
    }
}
