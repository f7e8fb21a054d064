using Elvera.Common.Batteries.Events;
using Elvera.Desktop.Main.UserInterface.Assistant.Enums;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.Main.UserInterface.Assistant.ViewModels
{
    public class AssistantWindowViewModel : ViewModelBase, IAssistantWindowViewModel
    {
        private object _assistantContent;
        private bool _isOpen;
        private bool _hasKeyboardFocus;
        private bool _isInKeyboardNavigationMode;
        private bool _isEmotionButtonVisible;
        private bool _isOptionsButtonEnabled = true;
        private AssistantPopupType _popupType;

        public event Event AssistantOpened;

        public object AssistantContent
        {
            get => _assistantContent;
            set => SetProperty(ref _assistantContent, value);
        }

        public bool IsOpen
        {
            get => _isOpen;
            private set => SetProperty(ref _isOpen, value);
        }

        public AssistantPopupType PopupType
        {
            get => _popupType;
            private set => SetProperty(ref _popupType, value);
        }

        public bool HasKeyboardFocus
        {
            get => _hasKeyboardFocus;
            set => SetProperty(ref _hasKeyboardFocus, value);
        }

        public bool IsInKeyboardNavigationMode
        {
            get => _isInKeyboardNavigationMode;
            set => SetProperty(ref _isInKeyboardNavigationMode, value);
        }

        public bool IsEmotionButtonVisible
        {
            get => _isEmotionButtonVisible;
            set => SetProperty(ref _isEmotionButtonVisible, value);
        }

        public bool IsOptionsButtonEnabled
        {
            get => _isOptionsButtonEnabled;
            private set => SetProperty(ref _isOptionsButtonEnabled, value);
        }

        public void ShowAssistantPopup(AssistantPopupType popupType)
        {
            PopupType = popupType;
            IsOpen = true;
        }

        public void HideAssistantPopup() => IsOpen = false;

        public void SetOptionsButtonStatus(bool isEnabled) => IsOptionsButtonEnabled = isEnabled;

        /// <summary>
        /// The window tells that its content is on the screen.
        /// </summary>
        public void OnOpened() => AssistantOpened?.Invoke();
    }
}
