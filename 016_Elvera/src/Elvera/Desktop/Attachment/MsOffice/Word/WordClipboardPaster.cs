/*
 * Pastes the clipboard into the running Word instance through NetOffice, keeping original
 * formatting, and reports success as a bool rather than throwing. TryPaste takes the active Word
 * application, makes sure a document is open, brings Word forward, then pastes at the current
 * selection. Each COM wrapper it obtains is disposed on every exit, and the injected aggregator
 * times the whole call.
 */
using System;
using Elvera.Common.Diagnostics;
using NetOffice.WordApi;
using NetOffice.WordApi.Enums;
using NLog;

namespace Elvera.Desktop.Attachment.MsOffice.Word
{
    public sealed class WordClipboardPaster : IMsWordApiPaster
    {
        private readonly ITimingAggregator _timingAggregator;

        public WordClipboardPaster(ITimingAggregator timingAggregator)
        {
            _timingAggregator = timingAggregator;
        }

        public bool TryPaste()
        {
            // The scope ends when the method returns, so the measurement also covers the early
            // false returns and the exception path.
            using var scope = _timingAggregator.MeasureScope<WordClipboardPaster>("MsWordApiPaste", false);
            NetOffice.WordApi.Application? wordApplication = null;
            Selection? selection = null;

            try
            {
                // A null result ends the attempt with false.
                wordApplication = Application.GetActiveInstance(false);
                if (wordApplication is null)
                {
                    _logger.Warn("Unable to retrieve active Word instance via NetOffice.");
                    return false;
                }

                // Runs before Selection is read, so a Word window with no open document first gets
                // a blank one to paste into.
                EnsureActiveDocument(wordApplication);
                wordApplication.Visible = true;
                wordApplication.Activate();

                selection = wordApplication.Selection;
                if (selection is null)
                {
                    _logger.Warn("Unable to retrieve Word selection via NetOffice.");
                    return false;
                }

                // Any failure here or in the earlier COM calls lands in the catch block and turns
                // into a false result.
                selection.PasteAndFormat(WdRecoveryType.wdFormatOriginalFormatting);
                return true;
            }
            catch (Exception ex)
            {
                _logger.Error(
                    ex,
                    "Failed to insert clipboard data into MS Word via NetOffice Word API. Falling back to keyboard simulation (Ctrl+v)");
                return false;
            }
            finally
            {
                // The selection is released before the application wrapper it came from, and
                // either may still be null after an early return.
                selection?.Dispose();
                wordApplication?.Dispose();
            }
        }

        private static void EnsureActiveDocument(NetOffice.WordApi.Application wordApplication)
        {
            NetOffice.WordApi.Documents? documents = null;
            try
            {
                documents = wordApplication.Documents;
                // A document is added only when none is open.
                if (documents.Count == 0)
                {
                    documents.Add();
                }
            }
            finally
            {
                documents?.Dispose();
            }
        }

        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
    }
}
