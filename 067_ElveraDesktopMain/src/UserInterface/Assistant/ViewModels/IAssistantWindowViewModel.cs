using System.ComponentModel;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.Main.UserInterface.Assistant.Enums;

namespace Elvera.Desktop.Main.UserInterface.Assistant.ViewModels
{
    /// <summary>
    /// The assistant's window: whether it shows, and what.
    /// </summary>
    public interface IAssistantWindowViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The view model of what the window shows: the cards, the feed, the AI writing card.
        /// </summary>
        object AssistantContent { get; set; }

        bool IsOpen { get; }

        bool HasKeyboardFocus { get; }

        bool IsInKeyboardNavigationMode { get; }

        bool IsEmotionButtonVisible { get; }

        /// <summary>
        /// Raised once the window's content is shown.
        /// </summary>
        event Event AssistantOpened;

        void ShowAssistantPopup(AssistantPopupType popupType);

        void HideAssistantPopup();

        /// <summary>
        /// Enables the options button, which opens the app's options.
        /// </summary>
        void SetOptionsButtonStatus(bool isEnabled);
    }
}
