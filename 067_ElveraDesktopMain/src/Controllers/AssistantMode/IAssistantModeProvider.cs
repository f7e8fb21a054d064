/*
 * Contract for choosing an element's assistant mode, saving a preferred mode, and signalling when
 * that preference changes.
 */
using Elvera.Desktop.Attachment.Focus;

namespace Elvera.Desktop.Main.Controllers.AssistantMode
{
    public interface IAssistantModeProvider
    {
        event Elvera.Common.Batteries.Events.Event PreferredAssistantModeChanged;

        bool CanToggleAssistantMode();

        /// <summary>
        /// The experiment flags are passed in by the caller.
        /// </summary>
        AssistantMode GetAssistantMode(
            IElementInfo elementInfo,
            bool enrollInLongFormExperiment,
            bool enrollInSduiFeedExperiment);

        void SetPreferredAssistantMode(IElementInfo elementInfo, AssistantMode assistantMode);
    }
}
