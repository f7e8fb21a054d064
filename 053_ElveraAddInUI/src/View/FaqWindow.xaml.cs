/*
 * Code-behind for a window whose item list doubles as a drag handle. Left presses on items move
 * the window, other presses and double clicks are swallowed, and a press on an already selected
 * item deselects it. Hyperlinks open through the platform service passed to the constructor.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.View.Controls;

namespace Elvera.AddIn.UI.View
{
    public partial class FaqWindow
    {
        public FaqWindow(IPlatformService platformService)
        {
            // OpenHyperlink is static, so every FaqWindow uses the handler set by the most
            // recently constructed window.
            OpenHyperlink = x => platformService.OpenUrlInBrowser(x);
            InitializeComponent();
        }

        private void CloseButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ItemsControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var source = e.OriginalSource;

            if (source == null)
                return;

            // check text is hyperlink and ignore event. item hits for case with hyperlink
            var run = source as Run;
            // Leaving the event unhandled lets Hyperlink_MouseLeftButtonDown receive it.
            if (run != null && run.Parent != null && run.Parent.GetType() == typeof (Hyperlink))
                return;

            // handle mouse click on the grid item, not on the text
            if (e.ChangedButton == MouseButton.Left)
			{
			    try
			    {
			        Window.GetWindow(this)?.DragMove();
			    }
			    catch
			    {
			        // If DragMove throws, the press is consumed instead of reaching the item.
			        e.Handled = true;
			    }
			}
            else 
                e.Handled = true;
        }

        private void ItemsControl_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        public static Action<string> OpenHyperlink { get; set; }

        private void Hyperlink_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            var link = sender as Hyperlink;
            if (link == null)
                return;
            if (OpenHyperlink != null)
            {
                OpenHyperlink(link.NavigateUri.ToString());
            }
            else
            {
                // Without a handler, the URI is passed to the shell to open.
                Process.Start(link.NavigateUri.ToString());
            }
            e.Handled = true;
        }

        private void grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var depObj = VisualTreeHelper.GetParent(sender as DependencyObject) as DependencyObject;
            // Walk up the visual tree to the list item that contains the clicked grid.
            while (depObj != null && !(depObj is ExtendedListViewItem))
                depObj = VisualTreeHelper.GetParent(depObj);

            if (depObj == null)
                return;

            var item = depObj as ExtendedListViewItem;
            // Pressing an already selected item clears its selection, and marking the event
            // handled stops the list from selecting it again.
            if (item != null && item.IsSelected)
            {
                item.IsSelected = false;
                e.Handled = true;
            }
        }
    }
}
