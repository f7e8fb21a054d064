/*
 * Shows the given WebView2 as this control's content and sizes the control to a default of 400 by
 * 200, also exposed as GridLength preferred width and height.
 */
using System.Windows;
using System.Windows.Controls;
using Elvera.Desktop.WebView.Move.Utils;
using Microsoft.Web.WebView2.Wpf;

namespace Elvera.Desktop.WebView.Move.Container.Webview
{
    public class GOSAppletView : UserControl
    {
        private static readonly GOSSize _defaultSize = new GOSSize(400,200);

        public GOSAppletView(WebView2 webView)
        {
            WebView = webView;
            Setup();
        }
        
        public WebView2 WebView { get; private set; }
        public GridLength PreferredWidth { get; private set;  }
        public GridLength PreferredHeight { get; private set; }

        private void Setup()
        {
            Content = WebView;

            PreferredWidth = new GridLength(_defaultSize.Width);
            PreferredHeight = new GridLength(_defaultSize.Height);

            // Width and Height take the GridLength values, so they start at 400 and 200.
            Width = PreferredWidth.Value;
            Height = PreferredHeight.Value;
        }
    }
}
