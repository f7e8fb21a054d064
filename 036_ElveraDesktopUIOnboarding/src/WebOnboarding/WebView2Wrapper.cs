/*
 * A WebView2 control whose Dispose logs any exception from the base disposal at Info level and
 * swallows it, so disposal errors never reach the caller.
 */
using Microsoft.Web.WebView2.Wpf;
using NLog;
using System;

namespace Elvera.Desktop.UI.Onboarding.WebOnboarding
{
    public class WebView2Wrapper : WebView2
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        protected override void Dispose(bool disposing)
        {
            // Just here for logger
            try
            {
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                _logger.Info(exception, $"{nameof(WebView2Wrapper)}. Exception on Dispose.");
            }
        }
    }
}
