/*
 * Loads the card's XAML in the constructor and, on every visibility change, whether shown or
 * hidden, queues a call giving PromptTextBox logical and keyboard focus.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Elvera.UI.Common.CustomControls;

namespace Elvera.UI.Classic.Cheetah
{
    public partial class CheetahInlineCard
    {
        public CheetahInlineCard()
        {
            InitializeComponent();
        }

        private void CheetahTextBox_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Deferred at Input priority so focusing runs after the pending visibility change is
            // processed.
            Dispatcher.BeginInvoke(DispatcherPriority.Input, new System.Action(() =>
            {
                PromptTextBox.Focus();
                Keyboard.Focus(PromptTextBox);
            }));
        }
    }
}
