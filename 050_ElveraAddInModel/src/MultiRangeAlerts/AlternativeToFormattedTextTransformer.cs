/*
 * Replays the same operation walk as the base transformer, but writes an HTML fragment that shows
 * each change. Inserted text is wrapped in a span of class Insert, deleted source text in a span
 * of class Delete, and retained text is written plainly. Every piece of text is HTML-encoded
 * before it is appended.
 */
using System;
using System.Net;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.Logging;

namespace Elvera.AddIn.Model.MultiRangeAlerts
{
    public class AlternativeToFormattedTextTransformer : AlternativeTextTransformer
    {
        private static readonly ILoggerEx Log = Elvera.Logging.Logging.GetLogger<AlternativeToFormattedTextTransformer>();

        public AlternativeToFormattedTextTransformer(IAlternative alternative) : base(alternative)
        {
        }

        protected override void AppendToProcessedText(IAlternativeOp alternativeOp, string sourceText,
            int processedTextLength,
            System.Text.StringBuilder processedTextBuilder)
        {
            if (alternativeOp.IsInsert)
            {
                processedTextBuilder.Append("<Span class=\"Insert\">" + WebUtility.HtmlEncode(alternativeOp.TextToInsert) +
                                            "</span>");
            }

            if (alternativeOp.IsRetain)
            {
                // As with deletes, an out-of-range slice is logged and skipped instead of
                // throwing.
                if (processedTextLength + alternativeOp.Length <= sourceText.Length)
                {
                    var retainText = sourceText.Substring(processedTextLength, alternativeOp.Length);
                    processedTextBuilder.Append(WebUtility.HtmlEncode(retainText));
                }
                else
                {
                    string messageFormat =
                        @"Failed to get the retain text fragment. The most probably user has changed the context text." +
                        $"sourceText.Length = '{sourceText.Length}', processedTextLength = {processedTextLength}, alternativeOp.Length = {alternativeOp.Length}.";
                    Log.Debug(messageFormat);
                }
            }

            if (alternativeOp.IsDelete)
            {
                // Unlike the base class, a delete keeps its text visible: for source "a<b" with
                // Retain 1 and Delete 2, the output is "a" followed by a Delete span holding
                // "&lt;b".
                if (processedTextLength + alternativeOp.Length <= sourceText.Length)
                {
                    var deleteText = sourceText.Substring(processedTextLength, alternativeOp.Length);
                    processedTextBuilder.Append("<Span class=\"Delete\">" + WebUtility.HtmlEncode(deleteText) +
                                                "</span>");
                }
                else
                {
                    string messageFormat =
                        @"Failed to get the text fragment to delete. The most probably user has changed the context text." +
                        $"sourceText.Length = '{sourceText.Length}', processedTextLength = {processedTextLength}, alternativeOp.Length = {alternativeOp.Length}.";
                    Log.Debug(messageFormat);
                }
            }
        }
    }
}
