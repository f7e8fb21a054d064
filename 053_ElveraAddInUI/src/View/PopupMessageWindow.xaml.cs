using System.Windows;

namespace Elvera.AddIn.UI.View
{
    /// <summary>
    /// The add-in's message pop-up (an action that needs an open document when none is).
    /// </summary>
    public partial class PopupMessageWindow : Window
    {
        public PopupMessageWindow()
        {
            InitializeComponent();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
