using Elvera.Desktop.Main.UserInterface.FloatingButton;

namespace Elvera.Desktop.Main.Controllers.ActiveButton
{
    /// <summary>
    /// What the G button shows.
    /// </summary>
    public sealed class ActiveGButtonContext
    {
        public ActiveGButtonContext(ActiveGButtonViewModel activeGButtonViewModel)
        {
            ActiveGButtonViewModel = activeGButtonViewModel;
        }

        public ActiveGButtonViewModel ActiveGButtonViewModel { get; }
    }
}
