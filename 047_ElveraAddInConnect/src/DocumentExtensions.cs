/*
 * Helpers that probe NetOffice wrappers before use. One tells whether a Word document can still be
 * touched; the other tells whether an Outlook explorer is showing an inline reply editor.
 */
using System;
using System.Runtime.CompilerServices;
using Elvera.Logging;

namespace Elvera.AddIn.Connect
{
    using NetOffice.OutlookApi;
    using NetOffice.WordApi;

    static class DocumentExtensions
    {
        private static readonly ILoggerEx Log = Elvera.Logging.Logging.GetLogger(nameof(DocumentExtensions));

        public static bool IsUsable(this Document document, bool safe = true)
        {
            try
            {
                if (document == null || document.IsDisposed || document.IsCurrentlyDisposing)
                {
                    Log.Debug($"Document is not usable. Null = {document == null}," +
                              $" IsDisposed =  {document?.IsDisposed}," +
                              $" IsDisposing = {document?.IsCurrentlyDisposing}");

                    return false;
                }

                // Touches the underlying COM object, so a dead document surfaces as an exception
                // here even when the wrapper is not disposed.
                _ = document.Name;

                return true;
            }
            catch (Exception ex)
            {
                Log.Debug("Document is not usable.", ex);

                // With safe left true, failures end as false; passing false rethrows after
                // logging.
                if (!safe)
                    throw;
            }

            return false;
        }

        public static bool IsActiveInlineResponse(this _Explorer explorer)
        {
            try
            {
                return explorer.ActiveInlineResponseWordEditor is Document;
            }
            catch
            {
                return false; // we're in Outlook, but explorer isn't IR explorer
            }
        }
    }
}
