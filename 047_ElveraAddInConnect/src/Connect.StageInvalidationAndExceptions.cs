/*
 * Declares a private stage enum on the Connect add-in class, a ribbon listener and two exceptions,
 * one for an inactive Office license and one for an unsupported host application. The listener
 * asks its delegate for the ribbon on each notification and invalidates it, so the ribbon redraws.
 * When the delegate returns null or invalidation fails, it logs a warning rather than throwing.
 */
using System;
using Extensibility;
using Elvera.Logging;
using Elvera.AddIn.Interfaces;
using Office = NetOffice.OfficeApi;

namespace Elvera.AddIn.Connect
{

    public partial class Connect : IDTExtensibility2, Office.IRibbonExtensibility, Office.ICustomTaskPaneConsumer, IDocumentEventsHandler
    {
        private enum Stage
        {
            RibbonMenu = 0,
            StartupComplete = 1,
        }
    }

    internal class InvalidateRibbonOnPropertyChange : IListenRibbonPropertyChanged
    {
        /// <summary>
        /// Called on every notification rather than read once, so the ribbon in use at that moment
        /// is the one invalidated.
        /// </summary>
        private readonly Func<Office.IRibbonUI> getRibbonUi;
        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<InvalidateRibbonOnPropertyChange>();

        public InvalidateRibbonOnPropertyChange(Func<Office.IRibbonUI> getRibbonUi)
        {
            this.getRibbonUi = getRibbonUi;
        }

        public void OnRibbonInvalidated()
        {
            var ribbonUi = getRibbonUi();
            if (ribbonUi != null)
            {
                // Exceptions are logged and swallowed here, so a failed redraw never reaches
                // whoever raised the change.
                try
                {
                    ribbonUi.Invalidate();
                }
                catch (Exception ex)
                {
                    log.WarnException("Couldn't invalidate ribbon.", ex);
                }
            }
            else
            {
                log.Warn("Couldn't invalidate ribbon. RibbonUi is null.");
            }
        }

        /// <summary>
        /// Name and value are ignored, so any property change redraws the whole ribbon.
        /// </summary>
        public void OnRibbonPropertyChanged(string propertyName, object propertyValue)
        {
            OnRibbonInvalidated();
        }
    }

    public class NoOfficeLicenseException : Exception
    {
        public NoOfficeLicenseException(
            Exception inner) :
            base("Microsoft Office license is inactive or has expired.", inner)
        {
        }
    }

    public class HostApplicationNotSupportedException : Exception
    {
        /// <summary>
        /// Holds the detected application so a handler can report which host was rejected.
        /// </summary>
        public readonly IOfficeApplicationInfo DetectedApplication;
        public HostApplicationNotSupportedException(IOfficeApplicationInfo connectedApp) : base("This Microsoft Office application is not supported.")
        {
            DetectedApplication = connectedApp;
        }
    }
}
