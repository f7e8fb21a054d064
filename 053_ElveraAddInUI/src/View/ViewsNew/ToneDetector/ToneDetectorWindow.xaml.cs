using System;
using System.Reactive.Linq;
using System.Windows;
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.UI.View.ViewsNew.ToneDetector
{
    /// <summary>
    /// The tones the tone detector found in the text, each with its intensity and buttons to say
    /// whether it is right. Close tracks the close, and the view model is disposed with the window.
    /// </summary>
    public partial class ToneDetectorWindow : Window
    {
        public ToneDetectorWindow()
        {
            InitializeComponent();
        }

        public void SetToneDetectorViewModel(IToneDetectorViewModel viewModel)
        {
            (DataContext as IToneDetectorViewModel)?.Dispose();
            DataContext = viewModel;
        }

        protected override void OnClosed(EventArgs e)
        {
            (DataContext as IToneDetectorViewModel)?.Dispose();
            base.OnClosed(e);
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as IToneDetectorViewModel)?.Close.Execute().Subscribe();
            Close();
        }
    }
}
