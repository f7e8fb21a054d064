using Elvera.Domain.Models.Suggestions;
using Elvera.Utils.StateMachine;
using Elvera.WebUI.ConnectorHostInboundNativeUX;

namespace Elvera.Desktop.Main.Controllers.OverlayMode.States
{
    /// <summary>
    /// A mode of the overlay over the attached field: inline underlines, the assistant's panels,
    /// AI writing, snippets. Each user event returns the next state, or null to stay; every state
    /// ends in StateFinal when the field is left.
    /// </summary>
    internal abstract class State : StateBase<State>
    {
        public virtual State? OnStop() => new StateFinal();

        public virtual State? OnAssistantHide() => null;

        public virtual State? OnGButtonClick() => null;

        /// <summary>
        /// The G button showing a tone was clicked; where the tone means nothing else, it is the G
        /// button's click.
        /// </summary>
        public virtual State? OnEmotionButtonClick() => OnGButtonClick();

        public virtual State? OnDisableAssistantButtonClick() => null;

        public virtual State? OnAlertClicked(RenderableAlert alert) => null;

        /// <summary>
        /// The user typed the snippet trigger at triggeringSymbolPosition and then searchPattern.
        /// </summary>
        public virtual State? OnSnippetTrigger(int triggeringSymbolPosition, string searchPattern) => null;

        public virtual State? OnCheetahButtonClick() => null;

        public virtual State? OnRevisionAssistantStateChanged(RevisionAssistantState state) => null;
    }
}
