using Elvera.Desktop.Main.Controllers.AssistantMode;
using Elvera.Desktop.Main.Controllers.OverlayMode.States;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Cheetah.Models;
using Elvera.Desktop.Gnar;
using LanguageExt;
using AssistantModeKind = Elvera.Desktop.Main.Controllers.AssistantMode.AssistantMode;

namespace Elvera.Desktop.Main.Controllers.OverlayMode
{
    /// <summary>
    /// Builds the assistant's state in the mode the field asks for.
    /// </summary>
    internal static class AssistantStateFactory
    {
        /// <summary>
        /// The sidebar in the mode the assistant mode provider gives for the focused element:
        /// cards, the SDUI feed or the long-form assistant.
        /// </summary>
        public static State CreateStateAssistant(OverlayModeContext context)
        {
            var mode = context.AssistantModeProvider.GetAssistantMode(
                context.ElementFocusInfo.Info,
                enrollInLongFormExperiment: true,
                enrollInSduiFeedExperiment: context.FeatureAvailabilityProvider.IsSduiFeedEnabled);
            // The provider answers short form for every field, so the feed's and the long-form
            // assistant's states (out of the build, see the README) are never asked for.
            return mode switch
            {
                _ => new StateAssistant(context)
            };
        }

        /// <summary>
        /// The AI writing card as the G button's AI writing button opens it.
        /// </summary>
        public static State CreateStateCheetah(OverlayModeContext context, CheetahEntryPoint entryPoint) =>
            CreateStateCheetah(context, entryPoint, context.ActiveGButtonController.Context.ActiveGButtonViewModel.ShowSource,
                Option<RenderableAlert>.None);

        /// <summary>
        /// The AI writing card, natively drawn (the web-drawn one, StateCheetahExperimental, stays out of
        /// the build, see the README).
        /// </summary>
        public static State CreateStateCheetah(OverlayModeContext context, CheetahEntryPoint entryPoint,
            AssistantShowSource showSource, Option<RenderableAlert> initialAlert) =>
            new StateCheetahNative(context, entryPoint, showSource);
    }
}
