using System.Collections.Generic;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Common.Views;
using Elvera.Utils.StateMachine;
using LanguageExt;

namespace Elvera.Desktop.Main.Controllers.Inline.States
{
    /// <summary>
    /// A state of the inline cards: none open, or one open for the alert or hint under the
    /// pointer. Each event returns the next state, or null to stay.
    /// </summary>
    internal abstract class State : StateBase<State>
    {
        public virtual State? OnStop() => new StateFinal();

        public virtual State? OnAlertMouseEnter(Option<HighlightGroupBaseViewModel> hoveredHighlightGroupViewModelOption,
            IHighlightBoxView hoveredHighlightBoxView, IHighlightBoxView hoveredGroupView) => null;

        public virtual State? OnAlertMouseLeave(Option<HighlightGroupBaseViewModel> hoveredHighlightGroupViewModel) => null;

        public virtual State? OnAlertMouseClick(HighlightGroupAlertViewModel hoveredHighlightGroupViewModel) => null;

        /// <summary>
        /// An alert was picked elsewhere (in the text, by keyboard) to show its card.
        /// </summary>
        public virtual State? OnAlertClicked(RenderableAlert alert) => null;

        public virtual State? OnAlertFinished() => null;

        public virtual State? OnHighlightsChanged(IReadOnlyDictionary<string, IEnumerable<HighlightDetails>> highlights) => null;
    }
}
