using System.Collections.Generic;
using LanguageExt;

namespace Elvera.Domain.TextChecking.Cheetah.Models {
    /// <summary>
    /// The text a prompt was given to work on, handed back with the prompt's result: the service's
    /// id of it, the actions it suggests next, the action that made it (None for a typed prompt or
    /// the session's start) and the service's state to send back with an action on it.
    /// </summary>
    public class CheetahContext {
        public CheetahContext(int promptId, string id, IEnumerable<CheetahAction> actions, Option<CheetahActionInfo> parentAction,
            string stateBlob) {
            PromptId = promptId;
            Id = id;
            Actions = actions;
            ParentAction = parentAction;
            StateBlob = stateBlob;
        }

        /// <summary>
        /// The prompt whose result this is, or the session's start for the context it opens with.
        /// </summary>
        public int PromptId { get; }

        public string Id { get; }

        public IEnumerable<CheetahAction> Actions { get; }

        public Option<CheetahActionInfo> ParentAction { get; }

        public string StateBlob { get; }
    }
}
