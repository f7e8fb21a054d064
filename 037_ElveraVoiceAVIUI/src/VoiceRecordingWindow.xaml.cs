/*
 * Hosts the voice recording window. It takes its view model through the constructor, makes it the
 * DataContext for bindings, and closes the window whenever the view model raises RequestClose.
 */
using System;
using System.Windows;

namespace Elvera.Voice.AVI.UI
{
    /// <summary>
    /// Interaction logic for VoiceRecordingWindow.xaml
    /// </summary>
    public partial class VoiceRecordingWindow : Window
    {
        private readonly VoiceRecordingWindowViewModel _viewModel;

        public VoiceRecordingWindow(VoiceRecordingWindowViewModel voiceRecordingWindowViewModel)
        {
            InitializeComponent();

            _viewModel = voiceRecordingWindowViewModel;
            DataContext = _viewModel;
            _viewModel.RequestClose += MainWindowViewModelOnRequestClose;
        }

        private void MainWindowViewModelOnRequestClose(object sender, EventArgs e)
        {
            Close();
        }
    }
}
