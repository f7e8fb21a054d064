using Elvera.Desktop.Main.UserInterface.Assistant.Enums;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.Main.Controllers.OverlayMode.States
{
    /// <summary>
    /// A state whose assistant window shows one notification card (a sign-in suggestion and the
    /// like) under the assistant's header; hiding the window or a click on the G button returns
    /// to the inline underlines.
    /// </summary>
    internal abstract class StateNotificationBase : State
    {
        protected StateNotificationBase(OverlayModeContext? context)
        {
            Context = context!;
        }

        protected OverlayModeContext Context { get; }

        protected abstract ViewModelBase CreateCardViewModel(HeaderViewModel? headerViewModel);

        public override State? OnStateEnter()
        {
            Context.AssistantWindowViewModel.AssistantContent =
                CreateCardViewModel(new HeaderViewModel(Context.OptionsViewModelProvider?.OptionsViewModel));
            Context.AssistantWindowViewModel.ShowAssistantPopup(AssistantPopupType.Default);
            return null;
        }

        public override void OnStateLeave()
        {
            Context.AssistantWindowViewModel.HideAssistantPopup();
            Context.AssistantWindowViewModel.AssistantContent = null;
        }

        public override State OnAssistantHide() => new StateInline(Context);

        public override State OnGButtonClick() => new StateInline(Context);
    }
}
