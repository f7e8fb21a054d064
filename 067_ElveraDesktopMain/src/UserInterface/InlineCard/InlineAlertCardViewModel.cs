using System.Collections.Generic;
using System.Windows.Input;
using Elvera.Common.Batteries.Events;
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.Main.UserInterface.InlineCard
{
    /// <summary>
    /// The inline card of one alert: its title, what it explains, its suggestions to accept,
    /// dismiss, and the way into the assistant on the alert.
    /// </summary>
    public class InlineAlertCardViewModel : ViewModelBase
    {
        private ICommand _acceptCommand;
        private ICommand _dismissCommand;
        private ICommand _addToDictionaryCommand;
        private ICommand _openAssistantCommand;

        public InlineAlertCardViewModel(RenderableAlert alert)
        {
            Alert = alert;
            Suggestions = alert.Match(textAlert => textAlert.Suggestions, _ => new Suggestion[0]);
        }

        public event Event<Suggestion> Accepted;

        public event Event Dismissed;

        public event Event AddedToDictionary;

        public event Event AssistantRequested;

        public RenderableAlert Alert { get; }

        public string Title => Alert.Fields.Title;

        public string Explanation => Alert.Fields.Explanation;

        public bool IsAddToDictionaryVisible => Alert.Fields.HasAddToDictinary;

        public IReadOnlyList<Suggestion> Suggestions { get; }

        /// <summary>
        /// Accepts the suggestion given as the parameter, or the first one.
        /// </summary>
        public ICommand AcceptCommand => GetCommand(ref _acceptCommand, parameter =>
        {
            var suggestion = parameter as Suggestion ?? (Suggestions.Count > 0 ? Suggestions[0] : null);
            if (suggestion != null)
            {
                Accepted?.Invoke(suggestion);
            }
        });

        public ICommand DismissCommand => GetCommand(ref _dismissCommand, () => Dismissed?.Invoke());

        public ICommand AddToDictionaryCommand => GetCommand(ref _addToDictionaryCommand, () => AddedToDictionary?.Invoke());

        public ICommand OpenAssistantCommand => GetCommand(ref _openAssistantCommand, () => AssistantRequested?.Invoke());
    }
}
