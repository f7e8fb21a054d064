/*
 * Defines the contract for sending text actions and rewrite requests to a sidelines service and
 * receiving command results, rewrite results and errors as observable streams. The send methods
 * return nothing, so callers learn of outcomes only by subscribing.
 */
using System;
using System.Threading.Tasks;
using Elvera.Common.Data;
using Elvera.Domain.TextChecking.Cheetah.Models;

namespace Elvera.Domain.TextChecking.Cheetah {
    public interface ICheetahSidelines {
        IObservable<CommandResult> MessageCommandResultReceived { get; }
        IObservable<RewriteResult> MessageRewriteResultReceived { get; }
        IObservable<TextActionError> MessageErrorReceived { get; }
        void SendInvokeCommand(InvokeCommand invokeCommand);
        void SendInvokeRewriteCommand(InvokeRewrite invokeRewrite);
    }
    /// <summary>
    /// Declares the send methods and streams again rather than inheriting ICheetahSidelines, and
    /// adds showing, hiding and text application.
    /// </summary>
    public interface ISidelinesFacade {
        IObservable<CommandResult> MessageCommandResultReceived { get; }
        IObservable<RewriteResult> MessageRewriteResultReceived { get; }
        IObservable<TextActionError> MessageErrorReceived { get; }
        
        void SendInvokeCommand(InvokeCommand invokeCommand);
        void SendInvokeRewriteCommand(InvokeRewrite invokeRewrite);
        void ShowSidelinesContext();
        void HideSidelinesContext();
        Task<bool> ApplySidelineText(Tuple<string, Range> data);
    }
}
