using System;
using System.Windows;
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.UI.View
{
    /// <summary>
    /// The suggestion categories the user muted in this document: unchecking one and pressing Done
    /// turns it back on (the view model's SubmitMuting).
    /// </summary>
    public partial class MutedAlertsWindow : Window
    {
        private bool done;

        public MutedAlertsWindow()
        {
            InitializeComponent();
        }

        public void SetMutedAlertsViewModel(IMutedAlertsViewModel viewModel)
        {
            viewModel.LoadData();
            DataContext = viewModel;
        }

        protected override void OnClosed(EventArgs e)
        {
            if (!done && DataContext is IMutedAlertsViewModel viewModel)
            {
                viewModel.TrackWindowClosed();
            }

            base.OnClosed(e);
        }

        private void Done_Click(object sender, RoutedEventArgs e)
        {
            done = true;
            Close();
        }
    }
}
