using Elvera.Common.Batteries;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Reactive.Events;
using Elvera.Desktop.Services.GUIEngine;
using Elvera.Desktop.Services.GUIEngine.Events;
using Elvera.Desktop.Services.GUIEngine.States;
using Elvera.Domain.Models.Common.SmartActions;
using Elvera.Domain.Models.SDUI;
using Elvera.UI.SDUI;
using Elvera.UI.SDUI.Feed;
using LanguageExt;

namespace Elvera.Desktop.Main.UserInterface.AssistantPopup
{
    /// <summary>
    /// This handler turns actions from the popup's suggestion feed into events for its owner. The
    /// feed is a stack of sub-feeds: a push adds one on top and a pop removes only the top-most
    /// one. A push names the feed to show and may name a card with it. When no card is given, the
    /// option is None and no card id is passed on.
    /// </summary>
    public interface IAssistantFeedActionHandler : ISDUIActionsHandler
    {
        /// <summary>
        /// User requested show next card in the feed
        /// </summary>
        event Event NextCardRequested;

        /// <summary>
        /// User requested show prev card in the feed
        /// </summary>
        event Event PrevCardRequested;

        /// <summary>
        /// User requested close this feed
        /// </summary>
        event Event CloseRequested;

        /// <summary>
        /// User requested show another sub-feed to show
        /// </summary>
        event Event<SDUIFeedId, Option<SDUIComponentId>> PushAssistantFeedRequested;

        /// <summary>
        /// User requested remove top-most subfeed 
        /// </summary>
        event Event PopAssistantFeedRequested;

        /// <summary>
        /// User requested show particular card in the feed
        /// </summary>
        event Event<SDUIComponentId> FocusAssistantCardRequested;
        
        /// <summary>
        /// User requested open popup settings dialog
        /// </summary>
        event Event<System.Windows.UIElement> OpenSettingsRequested;
    }
}
