using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.ViewModel;

namespace Elvera.AddIn.UI.View
{
    /// <summary>
    /// Sign-in with Google or Facebook in an embedded browser, on the sign-in page of the add-in's
    /// settings (OAuthSigninUrl) for the chosen provider. The page ends at elvera://social with its
    /// result, which the window reads and signs in with. The window closes once a user is logged in.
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

            Browser.Navigating += (s, e) => ReadResult(viewModel, e);
        }

        public void Navigate(SocialSigninType signinType)
        {
            var signinUrl = appSettings.OAuthSigninUrl;
            var separator = string.IsNullOrEmpty(signinUrl.Query) ? "?" : "&";
            Browser.Navigate(new Uri(signinUrl + separator + "provider=" + signinType.ToString().ToLowerInvariant()));
        }

        /// <summary>
        /// The page's result: a Google account's access token, which the auth service signs in with
        /// (SocialSignInGoogle), or the cookies of the session the service opened (SocialSignIn).
        /// </summary>
        private static void ReadResult(ISettingsViewModel viewModel, NavigatingCancelEventArgs e)
        {
            if (e.Uri == null || e.Uri.Scheme != "elvera" || e.Uri.Host != "social")
            {
                return;
            }

            e.Cancel = true;
            var pairs = e.Uri.Query.TrimStart('?').Split('&').Select(pair => pair.Split(new[] { '=' }, 2)).Where(pair => pair.Length == 2).ToList();
            string Value(string name) => pairs.Where(pair => pair[0] == name).Select(pair => Uri.UnescapeDataString(pair[1])).FirstOrDefault();

            if (Value("access_token") != null)
            {
                viewModel.SocialSignInGoogle.Execute(Value("access_token")).Subscribe();
            }
            else
            {
                viewModel.SocialSignIn.Execute(Tuple.Create(Value("bramemex"), Value("csrf-token"), Value("tdi"), SigninType.SignInWindow)).Subscribe();
            }
        }
    }
}
