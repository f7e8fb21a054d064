using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.UI.View
{
    /// <summary>
    /// Log in with email and password (the settings view model's SignIn), with Google or Facebook,
    /// or in the browser. The window closes once a user is logged in.
    /// </summary>
    public partial class SignInWindow : Window
    {
        private readonly ISettingsViewModel viewModel;

        public SignInWindow(ISettingsViewModel viewModel)
        {
            InitializeComponent();
            this.viewModel = viewModel;
            DataContext = viewModel;

            if (viewModel is INotifyPropertyChanged notifying)
            {
                PropertyChangedEventHandler onChanged = (s, e) =>
                {
                    if (e.PropertyName == nameof(ISettingsViewModel.LoggedInProfile) && viewModel.LoggedInProfile != null)
                    {
                        Dispatcher.BeginInvoke(new System.Action(Close));
                    }
                };
                notifying.PropertyChanged += onChanged;
                Closed += (s, e) => notifying.PropertyChanged -= onChanged;
            }
        }

        private void PasswordInput_PasswordChanged(object sender, RoutedEventArgs e)
        {
            viewModel.Password = ((PasswordBox)sender).Password;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
