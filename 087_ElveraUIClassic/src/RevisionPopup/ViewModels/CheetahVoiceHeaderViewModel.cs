/*
 * Backs the voice header with two commands that only raise events: one closes the whole assistant
 * and forwards a CheetahCloseAssistantTrigger taken from the command parameter, and the other
 * closes the voice view.
 */
using System.Windows.Input;
using Elvera.Common.Batteries.Events;
using Elvera.UI.Common.Utils.Commands;
using JetBrains.Annotations;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels
{
    public class CheetahVoiceHeaderViewModel : ViewModelBase
    {
        private ICommand _closeAssistantCommand;
        private ICommand _closeVoiceCommand;

        public event Event<CheetahCloseAssistantTrigger> CloseAssistantClicked;

        public event Event CloseVoiceClicked;

        public ICommand CloseAssistantCommand => GetCommand(ref _closeAssistantCommand, CloseAssistantCommandExecute);

        public ICommand CloseVoiceCommand => GetCommand(ref _closeVoiceCommand, CloseVoiceCommandExecute);

        /// <summary>
        /// A parameter that is not a CheetahCloseAssistantTrigger, null included, raises nothing.
        /// </summary>
        private void CloseAssistantCommandExecute([NotNull] object o)
        {
            if (o is CheetahCloseAssistantTrigger trigger)
            {
                CloseAssistantClicked?.Invoke(trigger);
            }
        }

        private void CloseVoiceCommandExecute()
        {
            CloseVoiceClicked?.Invoke();
        }
    }
}
