/*
 * Input card that holds the prompt text. When its command runs, it raises PromptSentToAssistant
 * with the current Prompt. The command is obtained through GetCommand and kept in
 * _sendPromptToAssistantCommand. If no handler is attached, nothing is raised.
 */
using System.Windows.Input;
using Elvera.Common.Batteries.Events;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.Cheetah
{
    public class CheetahInputCardViewModel : ViewModelBase
    {
        private string _prompt;
        private ICommand _sendPromptToAssistantCommand;

        public event Event<string> PromptSentToAssistant;

        public string Prompt
        {
            get => _prompt;
            set => SetProperty(ref _prompt, value);
        }

        public ICommand SendPromptToAssistantCommand =>
            GetCommand(ref _sendPromptToAssistantCommand, SendPromptToAssistantExecute);

        private void SendPromptToAssistantExecute()
        {
            PromptSentToAssistant?.Invoke(Prompt);
        }
    }
}
