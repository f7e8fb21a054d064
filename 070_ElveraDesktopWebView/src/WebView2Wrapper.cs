/*
 * Subclasses the WPF WebView2 control so each instance carries a UI automation id from shared
 * resources. Exceptions raised during disposal are logged instead of propagating to the caller.
 */
namespace Elvera.Desktop.WebView
{
    using System;
    using System.Windows.Automation;
    using System.Windows.Controls;

    using Microsoft.Web.WebView2.Wpf;

    using NLog;

    using Resources = Elvera.UI.Common.Resources.AutomationHandles;

    public class WebView2Wrapper : WebView2
    {
        #region Static Fields

        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        #endregion

        #region Constructors and Destructors

        public WebView2Wrapper()
        {
            // The id is set in the constructor so automation tools can find the control as soon as
            // it exists.
            this.SetValue(AutomationProperties.AutomationIdProperty, Elvera.UI.Common.Resources.AutomationHandles.WebViewUI_ContainerName);
        }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            // Any exception from base disposal is logged at Info level and swallowed.
            try
            {
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                _logger.Info(e, "WebView2Wrapper. Exception on Dispose.");
            }
        }

        #endregion
    }
}
