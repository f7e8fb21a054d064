using System;
using System.Windows;
using Elvera.UI.Classic.AccessibilityNotification;

namespace Elvera.Desktop.Main.UserInterface.TouchTypist
{
    /// <summary>
    /// The two-stage review's card: the rewrite, read out by the screen reader, with its hotkeys to
    /// accept or cancel it; it is shown as a dialog and closes when it loses the focus.
    /// </summary>
    public partial class TwoStageReviewWindow : Window
    {
        private readonly IDialogActivationStrategy _dialogActivationStrategy;

        public TwoStageReviewWindow(IDialogActivationStrategy dialogActivationStrategy)
        {
            InitializeComponent();
            _dialogActivationStrategy = dialogActivationStrategy;
            ContentRendered += (_, _) => _dialogActivationStrategy.Activate(this);
            Deactivated += OnDeactivated;
        }

        private void OnDeactivated(object sender, EventArgs e)
        {
            // Queued, so the window is not closed while WPF is still deactivating it.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (IsLoaded)
                {
                    Close();
                }
            }));
        }
    }
}
