using System;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.View.Helpers;
using Elvera.AddIn.UI.View.ViewsNew;

namespace Elvera.AddIn.UI.View
{
    /// <summary>
    /// The sign-in window that the ribbon's Settings and Log In buttons open for a user who is not
    /// logged in: the sign-in form, and when opened from Settings, the settings window once the user
    /// has logged in.
    /// </summary>
    public class UnifiedSignInWindow : SignInWindow
    {
        public UnifiedSignInWindow(ISettingsViewModel viewModel, WindowPopUpWrapper<SettingsWindowNew> settingsWindow)
            : base(viewModel)
        {
            Closed += (s, e) =>
            {
                if (OpenSettingsWindowOnClose && viewModel.LoggedInProfile != null)
                {
                    settingsWindow.ShowAndActivate();
                }
            };
        }

        public bool OpenSettingsWindowOnClose { get; set; }
    }
}
