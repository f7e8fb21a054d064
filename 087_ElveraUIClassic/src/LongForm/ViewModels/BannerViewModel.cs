using System.Windows.Input;
using JetBrains.Annotations;
using Elvera.Common.Batteries.Events;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.LongForm.ViewModels;

/// <summary>
/// A banner for informing the user about something
/// </summary>
public class BannerViewModel : ViewModelBase {
    private ICommand _acknowledgeCommand;
    private bool     _isVisible;

    /// <summary>
    /// Creates a new instance of <see cref="BannerViewModel"/>
    /// </summary>
    public BannerViewModel() {
        // Starts visible so the card appears at once and stays until acknowledged.
        IsVisible = true;
    }

    /// <summary>
    /// An event that gets fired when the user acknowledged the banner.
    /// </summary>
    public event Event Acknowledged;

    /// <summary>
    /// A command that represents the action of acknowledging this banner
    /// </summary>
    [PublicAPI]
    public ICommand AcknowledgeCommand => GetCommand(ref _acknowledgeCommand, AcknowledgeCommandExecute);

    /// <summary>
    /// Whether this banner is visible.
    /// </summary>
    public bool IsVisible {
        [PublicAPI] get => _isVisible;
        // SetProperty is expected to raise change notification so bound views show or hide the
        // card.
        set => SetProperty(ref _isVisible, value);
    }

    /// <summary>
    /// Acknowledges this banner and hides it afterwards.
    /// </summary>
    private void AcknowledgeCommandExecute() {
        // Listeners run before the banner hides, so a handler still sees IsVisible as true. If a
        // handler throws, the banner stays visible.
        Acknowledged?.Invoke();
        IsVisible = false;
    }
}
