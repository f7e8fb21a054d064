/*
 * Backs the Cheetah assistant header: the view binds to its commands, and each command either
 * raises an event or calls the usage view model and interaction tracker given to the constructor.
 * Close, edit-voice and back clicks only become events, so the subscriber decides what closing or
 * going back means. The upgrade and tooltip commands report to the tracker instead, and the
 * upgrade command then opens the upgrade page through the usage view model. Setting Title also
 * decides whether the style button shows.
 */
using System.Windows.Input;
using Elvera.Common.Batteries.Events;
using Elvera.Domain.TextChecking.Cheetah;
using Elvera.UI.Classic.Cheetah;
using Elvera.UI.Common.Utils.Commands;
using JetBrains.Annotations;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels
{
    public class CheetahHeaderViewModel : ViewModelBase
    {
        private ICommand _closeAssistantCommand;
        private ICommand _editVoiceFromHeaderCommand;
        private ICommand _openPromptsUpgradeCommand;
        private ICommand _viewPromptsTooltipCommand;

        private bool _isStyleButtonVisible;

        private bool _isBackButtonVisible;

        private ICommand _backButtonCommand;

        public event Event<CheetahCloseAssistantTrigger> CloseAssistantTriggered;

        public event Event EditVoiceFromHeaderClicked;

        public event Event BackButtonClicked;

        private string _title = string.Empty;

        public CheetahHeaderViewModel(
            CheetahUsageViewModel usageViewModel,
            ICheetahUXInteractionTracker interactionTracker)
        {
            UsageViewModel = usageViewModel;
            UXInteractionTracker = interactionTracker;
        }

        public ICommand CloseAssistantCommand => GetCommand(ref _closeAssistantCommand, CloseAssistantCommandExecute);

        public ICommand EditVoiceFromHeaderCommand =>
            GetCommand(ref _editVoiceFromHeaderCommand, EditVoiceFromHeaderCommandExecute);

        public ICommand OpenPromptsUpgradeCommand =>
            GetCommand(ref _openPromptsUpgradeCommand, OpenPromptsUpgradeExecute);

        public ICommand ViewPromptsTooltipCommand =>
            GetCommand(ref _viewPromptsTooltipCommand, ViewPromptsTooltipExecute);

        public ICommand BackButtonCommand => GetCommand(ref _backButtonCommand, BacKButtonCommandExecute);

        public bool IsStyleButtonVisible
        {
            get => _isStyleButtonVisible;
            set => SetProperty(ref _isStyleButtonVisible, value);
        }

        public bool IsBackButtonVisible
        {
            get => _isBackButtonVisible;
            set => SetProperty(ref _isBackButtonVisible, value);
        }

        public CheetahUsageViewModel UsageViewModel { get; }

        public string Title
        {
            get => _title;
            set
            {
                SetProperty(ref _title, value);
                // Any title other than the empty string shows the style button: "" hides it, while
                // null or "Formal" shows it.
                IsStyleButtonVisible = value != string.Empty;
            }
        }

        private ICheetahUXInteractionTracker UXInteractionTracker { get; }
        
        /// <summary>
        /// The event is raised only when the command parameter is a CheetahCloseAssistantTrigger;
        /// any other parameter, null included, does nothing, so the view has to bind the trigger as
        /// the command parameter.
        /// </summary>
        private void CloseAssistantCommandExecute([NotNull] object o)
        {
            if (o is CheetahCloseAssistantTrigger trigger)
            {
                CloseAssistantTriggered?.Invoke(trigger);
            }
        }

        private void EditVoiceFromHeaderCommandExecute()
        {
            EditVoiceFromHeaderClicked?.Invoke();
        }

        private void OpenPromptsUpgradeExecute()
        {
            // The click is tracked before the upgrade page opens, so it is already recorded if
            // opening the page throws.
            UXInteractionTracker.TrackUsageClick();
            UsageViewModel.OpenUpgradeUrl();
        }
    
        private void ViewPromptsTooltipExecute()
        {
            // Hovering over the tooltip only records the interaction; no property of the view
            // model changes.
            UXInteractionTracker.TrackUsageHover();
        }
        
        private void BacKButtonCommandExecute()
        {
            BackButtonClicked?.Invoke();
        }
    }
}
