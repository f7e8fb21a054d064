/*
 * Shows a prompt card in a popup placed over a selection rectangle and passes each prompt typed
 * into that card on through its own PromptSentToAssistant event. Start subscribes to the card's
 * view model and then shows and activates the popup. Stop removes that subscription and hides the
 * popup.
 */
using Elvera.UI.Classic.Cheetah;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Data;
using Elvera.Desktop.Main.UserInterface.InlineCard;
using Elvera.Desktop.Main.UserInterface.Popup;

namespace Elvera.Desktop.Main.Controllers.Cheetah
{
    /// <summary>
    /// Shows the prompt card as a popup at the selection and passes each prompt sent from it on to
    /// PromptSentToAssistant. It is the field's pin: Stop takes it down.
    /// </summary>
    public class CheetahInlineController : ICheetahPinsController
    {
        private readonly CheetahInputCardViewModel _cheetahInputCardViewModel;
        private readonly ICardPopupService _cardPopupService;
        private readonly Rect _selectionRect;
        
        public CheetahInlineController(ICardPopupService cardPopupService, Rect selectionRect)
        {
            // The card view model is created once per controller, so every Start shows the same
            // instance and reuses its state.
            _cheetahInputCardViewModel = new CheetahInputCardViewModel();
            _cardPopupService = cardPopupService;
            _selectionRect = selectionRect;
        }
        
        public event Event<string>? PromptSentToAssistant;
        
        public void Start()
        {
            // The subscription is made before the popup appears, so a prompt sent from the card
            // cannot arrive before the handler is attached.
            _cheetahInputCardViewModel.PromptSentToAssistant += OnPromptSentToAssistant;

            ShowInlineCheetahPopup();
        }

        public void Stop()
        {
            _cheetahInputCardViewModel.PromptSentToAssistant -= OnPromptSentToAssistant;

            _cardPopupService.HidePopup();
        }

        private void ShowInlineCheetahPopup()
        {
            var inlineCardViewModel = new CardWindowViewModel
            {
                CardContentViewModel = _cheetahInputCardViewModel
            };

            // Copies the stored selection rectangle field by field into a System.Windows.Rect, the
            // type ShowPopup is given here, so the popup is placed at the selection.
            _cardPopupService.ShowPopup(inlineCardViewModel, new System.Windows.Rect(_selectionRect.X, _selectionRect.Y, _selectionRect.Width, _selectionRect.Height));

            _cardPopupService.MakeActive();
        }
        
        private void OnPromptSentToAssistant(string prompt)
        {
            // The null-conditional call lets a prompt be dropped quietly when nothing is
            // subscribed.
            PromptSentToAssistant?.Invoke(prompt);
        }
    }
}
