using System;
using System.Threading.Tasks;
using static Elvera.Gos.Sdk.GOSUserAccountTypes;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// Routes the page's "host.userAccount" actions to an IGOSUserAccount implementation.
    /// </summary>
    public sealed class GOSUserAccountService : GOSComponentService<IGOSUserAccount>
    {
        public GOSUserAccountService(IGOSUserAccount implementation) : base(implementation) { }

        public override void SendMessage(string action, object payload, Action<GOSResult<object, Exception>> completionHandler)
        {
            switch (action)
            {
                case "getInfo":
                case "host.userAccount.getInfo":
                    Dispatch<GOSNothing, UserInfo>((implementation, request) => implementation.GetInfo(request), payload, completionHandler);
                    break;
                case "setDialect":
                case "host.userAccount.setDialect":
                    Dispatch<SetDialectRequest, GOSNothing>((implementation, request) => implementation.SetDialect(request), payload, completionHandler);
                    break;
                case "subscribeToUserInfoChanged":
                case "host.userAccount.subscribeToUserInfoChanged":
                    Dispatch<GOSNothing, GOSNothing>((implementation, request) => implementation.SubscribeToUserInfoChanged(request), payload, completionHandler);
                    break;
                case "unsubscribeToUserInfoChanged":
                case "host.userAccount.unsubscribeToUserInfoChanged":
                    Dispatch<GOSNothing, GOSNothing>((implementation, request) => implementation.UnsubscribeToUserInfoChanged(request), payload, completionHandler);
                    break;
                default:
                    UnknownMessage(action, payload, completionHandler);
                    break;
            }
        }

        /// <summary>
        /// The task's result or fault becomes the reply.
        /// </summary>
        private void Dispatch<TRequest, TResponse>(
            Func<IGOSUserAccount, TRequest, Task<TResponse>> call,
            object payload,
            Action<GOSResult<object, Exception>> completionHandler)
        {
            DispatchMessage<TRequest, TResponse>(implementation => (request, completion) =>
            {
                var task = call(implementation, request);
                task.ContinueWith(t => completion(GOSResult<TResponse, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                task.ContinueWith(t => completion(GOSResult<TResponse, Exception>.Failure(t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
            }, payload, completionHandler);
        }
    }
}
