/*
 * Turns each text-replacement event into session counters and a single log line. OnTextReplaced
 * passes the event's result, source and optional operation first to ReportMetrics, which
 * increments counters on the shared business metric tracker, and then to LogReplacement, which
 * builds a message and picks its log level from the status. Both calls sit in one try block, so
 * any exception is logged as an error and not rethrown to the caller. A throw during metrics also
 * skips the replacement log line.
 */
using Elvera.Common.Logging;
using Elvera.Desktop.Gnar;
using LanguageExt;
using static Elvera.Utils.TextReplacementStatus;
using static Elvera.Utils.TextReplacementOperation;
using System;
using Elvera.Utils;

namespace Elvera.Desktop.Services.Logging
{
    internal class TextReplacementTracker: ITextReplacementTracker
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<TextReplacementTracker>();
        private readonly IBusinessMetricTracker _businessMetricTracker;
        public TextReplacementTracker(IBusinessMetricTracker businessMetricTracker)
        {
            _businessMetricTracker = businessMetricTracker;
        }

        public void OnTextReplaced(TextReplacedEventArgs args)
        {
            try
            {
                ReportMetrics(args.Result, args.Source, args.Operation);
                LogReplacement(args.Result, args.Source, args.Operation, args.InterfaceType);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Error while reporting and logging metrics on text replacement.");
            }
        }

        private void LogReplacement(TextReplacementResult result, TextReplacementSource source,
                                    Option<TextReplacementOperation> operation, string interfaceType)
        {
            // The doubled brace yields a literal "{" that the closing " }" pairs with. A missing
            // operation would give "[ApplyChangesEvaluationResult]: <result> { Interface = X,
            // Source = Alert, Operation = Unknown }".
            var prefix = $"[ApplyChangesEvaluationResult]: {result} {{ ";
            var interfaceTypeLabel = $"Interface = {interfaceType}, ";
            var sourceLabel = $"Source = {source}, ";
            // An absent operation is written as "Unknown" rather than left blank.
            var operationLabel = operation.Match(op => op.ToString(), () => "Unknown");
            var message = prefix + interfaceTypeLabel + sourceLabel + $"Operation = {operationLabel}" + " }";
            // Fail and Corrupted log as errors and Unknown as a warning; every other status,
            // Success included, logs only at debug level.
            switch (result.Status)
            {
                case Fail:
                case Corrupted:
                    _logger.Error(message);
                    break;
                case Unknown:
                    _logger.Warn(message);
                    break;
                default:
                    _logger.Debug(message);
                    break;
            }
        }

        private void ReportMetrics(
            TextReplacementResult result,
            TextReplacementSource source,
            Option<TextReplacementOperation> replaceOperation)
        {
            // This counter covers every non-Success status, so one Fail event bumps two counters:
            // this one and ApplyStatusFailCount below.
            if (result.Status != Success)
            {
                _businessMetricTracker.SessionMetrics.ApplyStatusNotSuccessCount.Increment();
            }

            switch (result.Status)
            {
                case Fail:
                    _businessMetricTracker.SessionMetrics.ApplyStatusFailCount.Increment();
                    break;
                case Unknown:
                    _businessMetricTracker.SessionMetrics.ApplyStatusUnknownCount.Increment();
                    break;
                case Success:
                    _businessMetricTracker.SessionMetrics.ApplyStatusSuccessCount.Increment();
                    break;
                // A Corrupted event from Alert with an Insert operation bumps four counters:
                // not-success, corrupted, alert corruption and alert insert corruption.
                case Corrupted:
                    _businessMetricTracker.SessionMetrics.ApplyStatusCorruptedCount.Increment();
                    // Only corruption is broken down by source; any source other than Alert or
                    // Snippet gets no further counter.
                    switch (source)
                    {
                        case TextReplacementSource.Alert:
                            _businessMetricTracker.SessionMetrics.AlertTextCorruptionCount.Increment();
                            // Iter runs the lambda only when an operation is present; operations
                            // other than Insert and Delete add nothing.
                            replaceOperation.Iter(operation =>
                                                  {
                                                      switch (operation)
                                                      {
                                                          case Insert:
                                                              _businessMetricTracker.SessionMetrics.AlertInsertTextCorruptionCount.Increment();
                                                              break;
                                                          case Delete:
                                                              _businessMetricTracker.SessionMetrics.AlertDeleteTextCorruptionCount.Increment();
                                                              break;
                                                      }
                                                  });
                            break;
                        case TextReplacementSource.Snippet:
                            _businessMetricTracker.SessionMetrics.SnippetTextCorruptionCount.Increment();
                            break;
                    }

                    break;
            }
        }
    }
}
