using System.Windows;

namespace Elvera.Desktop.WebView.Controls
{
    /// <summary>
    /// Class to hold the event args for the NavigationStarted.
    /// </summary>
    public class NavigationStartedRoutedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Constructor the initializes the event args with the url.
        /// </summary>
        /// <param name="url">Navigation url.</param>
        public NavigationStartedRoutedEventArgs(string url) 
        {
            // The routed event stays unset here, so it has to be assigned before the args are
            // raised.
            this.NavigationUrl = url;
        }

        /// <summary>
        /// Constructor the initializes the event args with the URL and the id for the event.
        /// </summary>
        /// <param name="routedEvent">The RoutedEvent identifier for this instance of the RoutedEventArgs class.</param>
        /// <param name="url">Navigation url.</param>
        public NavigationStartedRoutedEventArgs(RoutedEvent routedEvent, string url) : base(routedEvent) 
        {
            // The base constructor binds the args to routedEvent, so they can be raised directly
            // for that event.
            this.NavigationUrl = url;
        }

        /// <summary>
        /// Navigation URL.
        /// </summary>
        public string NavigationUrl { get; }
    }
}
