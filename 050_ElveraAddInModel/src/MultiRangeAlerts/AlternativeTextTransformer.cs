/*
 * Rebuilds text by replaying an alternative's operations against a source string. Apply keeps a
 * cursor into the source that advances by each op's Length, and the virtual AppendToProcessedText
 * decides what each op writes. Any source text left after the last op is appended as an extra
 * retain. Retains copy the source slice, inserts add their text, and deletes write nothing.
 */
using System.Text;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.Logging;

namespace Elvera.AddIn.Model.MultiRangeAlerts
{
    public class AlternativeTextTransformer : IAlternativeTextTransformer
    {
        private readonly IAlternative alternative;

        private static readonly ILoggerEx Log = Elvera.Logging.Logging.GetLogger<AlternativeTextTransformer>();

        public AlternativeTextTransformer(IAlternative alternative)
        {
            this.alternative = alternative;
        }

        public string Apply(string inputText)
        {
            // A null input is processed as an empty string.
            var sourceText = inputText ?? string.Empty;
            var processedTextLength = 0;

            var processedTextBuilder = new StringBuilder();

            foreach (var alternativeOp in alternative.AlternativeOps)
            {
                AppendToProcessedText(alternativeOp, sourceText, processedTextLength, processedTextBuilder);
                processedTextLength += alternativeOp.Length;
            }

            // Trailing source beyond the last op is kept: for "hello world" with only Retain 5, a
            // Retain 6 adds " world".
            if (processedTextLength < sourceText.Length)
            {
                AppendToProcessedText(
                    AlternativeOp.Retain(sourceText.Length - processedTextLength, default(AlternativeOpType)),
                    sourceText,
                    processedTextLength,
                    processedTextBuilder);
            }

            return processedTextBuilder.ToString();
        }

        protected virtual void AppendToProcessedText(
            IAlternativeOp alternativeOp,
            string sourceText,
            int processedTextLength,
            StringBuilder processedTextBuilder)
        {
            if (alternativeOp.IsInsert)
            {
                processedTextBuilder.Append(alternativeOp.TextToInsert);
            }

            if (alternativeOp.IsRetain)
            {
                // A slice that would run past the source end is skipped and only logged, so the
                // output silently loses that fragment.
                if (processedTextLength + alternativeOp.Length <= sourceText.Length)
                {
                    processedTextBuilder.Append(sourceText.Substring(processedTextLength, alternativeOp.Length));
                }
                else
                {
                    var messageFormat =
                        "Failed to get the retain text fragment. The most probably user has changed the context text." +
                        $"sourceText.Length = '{sourceText.Length}', processedTextLength = {processedTextLength}, alternativeOp.Length = {alternativeOp.Length}.";
                    Log.Debug(messageFormat);
                }
            }

            // A delete writes nothing, so the deleted source text is dropped from the output.
            if (alternativeOp.IsDelete)
            {
            }
        }
    }
}
