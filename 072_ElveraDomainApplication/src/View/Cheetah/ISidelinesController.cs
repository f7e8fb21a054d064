/*
 * Declares a view controller that sends commands and rewrite requests, shows or hides sidelines,
 * and applies text, with results and errors delivered as observable streams.
 */
using System;
using System.Threading.Tasks;
using Elvera.Common.Data;
using Elvera.Domain.TextChecking.Cheetah.Models;

namespace Elvera.Domain.Application.View.Cheetah
{
    public interface ISidelinesController
    {
        IObservable<CommandResult> MessageCommandResultReceived { get; }
        IObservable<RewriteResult> MessageRewriteResultReceived { get; }
        IObservable<TextActionError> MessageErrorReceived { get; }

        void SendInvokeCommand(InvokeCommand invokeCommand);
        void SendInvokeRewriteCommand(InvokeRewrite invokeRewrite);
        void ShowSidelines();
        void HideSidelines();
        /// <summary>
        /// The only member with a direct outcome: it returns an asynchronous bool, while the send
        /// methods return nothing.
        /// </summary>
        Task<bool> ApplySidelineText(Tuple<string, Range> data);
    }
}
