using System;
using System.ComponentModel;
using System.Windows;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.ViewModel;

namespace Elvera.AddIn.UI.View
{
    /// <summary>
    /// Sign-in with Google or Facebook in an embedded browser, on the sign-in page of the add-in's
    /// settings (OAuthSigninUrl) for the chosen provider. The window closes once a user is logged in.
    /// </summary>
    public partial class SocialSigninWindow : Window
    {
        private readonly IAppSettings appSettings;

        public SocialSigninWindow(ISettingsViewModel viewModel, IAppSettings appSettings)
        {
            InitializeComponent();
            this.appSettings = appSettings;

            if (viewModel is INotifyPropertyChanged notifying)
            {
                PropertyChangedEventHandler onChanged = (s, e) =>
                {
                    if (e.PropertyName == nameof(ISettingsViewModel.LoggedInProfile) && viewModel.LoggedInProfile != null)
                    {
                        Dispatcher.BeginInvoke(new Action(Close));
                    }
                };
                notifying.PropertyChanged += onChanged;
                Closed += (s, e) => notifying.PropertyChanged -= onChanged;
            }
        }

        public void Navigate(SocialSigninType signinType)
        {
            var signinUrl = appSettings.OAuthSigninUrl;
            var separator = string.IsNullOrEmpty(signinUrl.Query) ? "?" : "&";
            Browser.Navigate(new Uri(signinUrl + separator + "provider=" + signinType.ToString().ToLowerInvariant()));
        }
    }
}
