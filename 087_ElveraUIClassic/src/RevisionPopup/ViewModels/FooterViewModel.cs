/*
 * Holds the state of the revision popup footer: which action and navigation buttons show or are
 * enabled, and how the accept button looks and reads. The view binds to these properties and to
 * five commands. Each command only raises a matching event, so the subscriber performs the accept,
 * dismiss, add-to-dictionary and card navigation itself. The card constructor reads accept and
 * dismiss settings from an assistant card once. After that, only SetFooterButtonsVisibility and
 * the setters change them here.
 */
using System.Windows.Input;
using Elvera.Common.Batteries.Events;
using Elvera.UI.Classic.RevisionPopup.Enums;
using Elvera.UI.Common.Interfaces;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels
{
    public class FooterViewModel : ViewModelBase, IFooterContent
    {
        private bool _isActionsVisible;
        private bool _isActionsCollapsed;
        private bool _isActionsEnabled;
        /// <summary>
        /// Navigation starts visible in both constructors, because neither of them assigns it.
        /// </summary>
        private bool _isNavigationVisible = true;
        private bool _isNextEnabled;
        private bool _isPreviousEnabled;
        private bool _isAddToDictionaryVisible;
        private bool _isAcceptVisible;
        private bool _isDismissVisible;

        /// <summary>
        /// AcceptStyle, AcceptText and AcceptToolTipText are filled only by the card constructor
        /// and keep null or default values otherwise.
        /// </summary>
        private AcceptButtonStyle _acceptStyle;
        private string _acceptText;
        private string _acceptToolTipText;

        private ICommand _acceptCommand;
        private ICommand _dismissCommand;
        private ICommand _nextCommand;
        private ICommand _previousCommand;
        private ICommand _addToDictionaryCommand;

        /// <summary>
        /// With this constructor only actions are enabled: every visibility flag except navigation
        /// stays false, and the accept style keeps its default value.
        /// </summary>
        public FooterViewModel()
        {
            IsActionsEnabled = true;
        }

        /// <summary>
        /// A null card falls back to accept hidden, dismiss shown, null accept texts and
        /// AcceptButtonStyle.Hidden; for example, new FooterViewModel(null, true, false, false)
        /// shows the dismiss button but not accept.
        /// </summary>
        public FooterViewModel(AssistantCardViewModel assistantCardViewModel,  bool isActionsVisible, bool isActionsCollapsed, bool isAddToDictionaryVisible)
        {
            IsActionsVisible = isActionsVisible;
            IsActionsCollapsed = isActionsCollapsed;
            IsActionsEnabled = true;
            IsAcceptVisible = assistantCardViewModel?.IsAcceptVisible ?? false;
            IsDismissVisible = assistantCardViewModel?.IsDismissVisible ?? true;
            IsAddToDictionaryVisible = isAddToDictionaryVisible;
            AcceptText = assistantCardViewModel?.AcceptText;
            AcceptToolTipText = assistantCardViewModel?.AcceptToolTipText;
            AcceptStyle = assistantCardViewModel?.AcceptStyle ?? AcceptButtonStyle.Hidden;
        }

        public event Event NextCardSelected;

        public event Event PreviousCardSelected;

        public event Event Accepted;

        public event Event Dismissed;

        public event Event AddedToDictionary;

        public ICommand NextCommand => GetCommand(ref _nextCommand, NextCommandExecute);

        public ICommand PreviousCommand => GetCommand(ref _previousCommand, PreviousCommandExecute);

        public ICommand DismissCommand => GetCommand(ref _dismissCommand, DismissCommandExecute);

        public ICommand AcceptCommand => GetCommand(ref _acceptCommand, AcceptCommandExecute);

        public ICommand AddToDictionaryCommand => GetCommand(ref _addToDictionaryCommand, AddToDictionaryCommandExecute);

        public AcceptButtonStyle AcceptStyle
        {
            get => _acceptStyle;
            set => SetProperty(ref _acceptStyle, value);
        }

        public string AcceptText
        {
            get => _acceptText;
            set => SetProperty(ref _acceptText, value);
        }

        public string AcceptToolTipText
        {
            get => _acceptToolTipText; 
            set => SetProperty(ref _acceptToolTipText, value); 
        }

        public bool IsActionsVisible
        {
            get => _isActionsVisible;
            set => SetProperty(ref _isActionsVisible, value);
        }

        public bool IsActionsCollapsed
        {
            get => _isActionsCollapsed;
            set => SetProperty(ref _isActionsCollapsed, value);
        }

        public bool IsActionsEnabled
        {
            get => _isActionsEnabled;
            set => SetProperty(ref _isActionsEnabled, value);
        }

        public bool IsNavigationVisible
        {
            get => _isNavigationVisible;
            set => SetProperty(ref _isNavigationVisible, value);
        }

        public bool IsNextEnabled
        {
            get => _isNextEnabled;
            set => SetProperty(ref _isNextEnabled, value);
        }

        public bool IsPreviousEnabled
        {
            get => _isPreviousEnabled;
            set => SetProperty(ref _isPreviousEnabled, value);
        }

        public bool IsAddToDictionaryVisible
        {
            get => _isAddToDictionaryVisible;
            set => SetProperty(ref _isAddToDictionaryVisible, value);
        }

        public bool IsAcceptVisible
        {
            get => _isAcceptVisible;
            set => SetProperty(ref _isAcceptVisible, value);
        }

        public bool IsDismissVisible
        {
            get => _isDismissVisible;
            set => SetProperty(ref _isDismissVisible, value);
        }

        /// <summary>
        /// Sets only IsActionsEnabled; IsNextEnabled, IsPreviousEnabled and IsNavigationVisible are
        /// left as they were.
        /// </summary>
        public void SetNavigationEnabled(bool state) => IsActionsEnabled = state;

        /// <summary>
        /// Sets both flags together and changes neither AcceptStyle nor the accept texts.
        /// </summary>
        public void SetFooterButtonsVisibility(bool isAcceptVisible, bool isDismissVisible)
        {
            IsAcceptVisible = isAcceptVisible;
            IsDismissVisible = isDismissVisible;
        }

        /// <summary>
        /// These executors carry no logic and raise their events with no argument; when no handler
        /// is attached nothing happens.
        /// </summary>
        private void NextCommandExecute()
        {
            NextCardSelected?.Invoke();
        }
        
        private void PreviousCommandExecute()
        {
            PreviousCardSelected?.Invoke();
        }
        
        private void AcceptCommandExecute()
        {
            Accepted?.Invoke();
        }

        private void DismissCommandExecute()
        {
            Dismissed?.Invoke();
        }
        
        private void AddToDictionaryCommandExecute()
        {
            AddedToDictionary?.Invoke();
        }
    }
}
