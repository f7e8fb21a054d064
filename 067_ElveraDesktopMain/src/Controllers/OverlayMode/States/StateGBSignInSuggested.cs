/*
 * Overlay notification state offering sign-in: clicking the card's action starts a login through
 * the context's auth manager, after which the window that was in the foreground is brought back to
 * the front.
 */
using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using Elvera.UI.Classic.SpecialStateCards.ViewModels;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Utils;
using Elvera.Utils.Disposable;
using PInvoke;

namespace Elvera.Desktop.Main.Controllers.OverlayMode.States;

internal class StateGBSignInSuggested : StateNotificationBase
{
    private readonly DisposeBag _disposeBag = new DisposeBag();

    public StateGBSignInSuggested(OverlayModeContext? context)
        : base(context)
    {
    }

    protected override ViewModelBase CreateCardViewModel(HeaderViewModel? headerViewModel)
    {
        var viewModel = new GBSignInStateViewModel(headerViewModel);
        viewModel.ActionClicked += OnSuggestedSignInClicked;

        // Each created view model gets its own unsubscribe action, so disposing the bag detaches
        // every handler.
        _disposeBag.Add(Disposable.Create(() =>
        {
            viewModel.ActionClicked -= OnSuggestedSignInClicked;
        }));
        return viewModel;
    }

    private async void OnSuggestedSignInClicked()
    {
        await LogInAsync();
    }

    private async Task LogInAsync()
    {
        // Captured before the login is awaited, so the same window can be restored afterwards.
        var activeWindowHandle = User32.GetForegroundWindow();
        await Context.AuthManager.LogInAsync(UiArea.OverlayState, false, "");
        User32.SetForegroundWindow(activeWindowHandle);
    }
}
