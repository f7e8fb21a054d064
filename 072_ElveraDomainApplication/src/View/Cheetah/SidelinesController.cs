/*
 * Implements the controller by passing every call and stream property straight to one injected
 * facade, adding no logic or state. Outcomes of the send calls arrive only through the forwarded
 * observables.
 */
using System;
using System.Threading.Tasks;
using Elvera.Common.Data;
using Elvera.Domain.TextChecking.Cheetah;
using Elvera.Domain.TextChecking.Cheetah.Models;

namespace Elvera.Domain.Application.View.Cheetah
{
    public class SidelinesController : ISidelinesController
    {
        /// <summary>
        /// Stored without a null check, so a null facade fails only when a member is first used.
        /// </summary>
        private readonly ISidelinesFacade _cheetahFacade;

        public SidelinesController(ISidelinesFacade cheetahFacade)
        {
            _cheetahFacade = cheetahFacade;
        }

        /// <summary>
        /// Read from the facade on each access rather than captured once in the constructor.
        /// </summary>
        public IObservable<CommandResult> MessageCommandResultReceived => _cheetahFacade.MessageCommandResultReceived;
        public IObservable<RewriteResult> MessageRewriteResultReceived => _cheetahFacade.MessageRewriteResultReceived;
        public IObservable<TextActionError> MessageErrorReceived => _cheetahFacade.MessageErrorReceived;

        public void SendInvokeCommand(InvokeCommand invokeCommand)
        {
            _cheetahFacade.SendInvokeCommand(invokeCommand);
        }

        public void SendInvokeRewriteCommand(InvokeRewrite invokeRewrite)
        {
            _cheetahFacade.SendInvokeRewriteCommand(invokeRewrite);
        }

        public void ShowSidelines()
        {
            _cheetahFacade.ShowSidelinesContext();
        }

        public void HideSidelines()
        {
            _cheetahFacade.HideSidelinesContext();
        }

        /// <summary>
        /// Returns the facade's task as is, without awaiting it.
        /// </summary>
        public Task<bool> ApplySidelineText(Tuple<string, Range> data)
        {
            return _cheetahFacade.ApplySidelineText(data);
        }
    }
}
