/*
 * Measures the time between touch typist steps. Each step method stores the current Stopwatch
 * timestamp in its own field with Interlocked.Exchange, so a stamp from any thread is written
 * atomically. CutTimings copies all five stamps and turns them into four durations: writing
 * stopped to triggered, triggered to hint shown, and hint shown to either apply or skip. The
 * fields are never cleared, so a later call still uses the earlier stamps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Elvera.Domain.TextChecking.TouchTypist.Enums;

namespace Elvera.Desktop.Main.Controllers.TouchTypist
{
    public class TouchTypistTimingsCollector
    {
        /// <summary>
        /// Each field holds the latest timestamp for its step, or zero until that step is stamped,
        /// and a repeat call replaces the earlier value.
        /// </summary>
        private long _writingStoppedPoint;
        private long _touchTypistTriggeredPoint;
        private long _suggestionsSkippedPoint;
        private long _hintShownPoint;
        private long _applyTriggeredPoint;

        public void WritingStopped()
        {
            Interlocked.Exchange(ref _writingStoppedPoint, Stopwatch.GetTimestamp());
        }

        public void Triggered()
        {
            Interlocked.Exchange(ref _touchTypistTriggeredPoint, Stopwatch.GetTimestamp());
        }

        public void HintShown()
        {
            Interlocked.Exchange(ref _hintShownPoint, Stopwatch.GetTimestamp());
        }

        public void ApplyTriggered()
        {
            Interlocked.Exchange(ref _applyTriggeredPoint, Stopwatch.GetTimestamp());
        }

        public void Skipped()
        {
            Interlocked.Exchange(ref _suggestionsSkippedPoint, Stopwatch.GetTimestamp());
        }

        public IReadOnlyCollection<(TouchTypistEvent EventFrom, TouchTypistEvent EventTo, TimeSpan Duration)> CutTimings()
        {
            // Each field is read once into a local, so the hint shown value is the same in all
            // three spans that use it.
            var writingStoppedPoint = _writingStoppedPoint;
            var touchTypistTriggeredPoint = _touchTypistTriggeredPoint;
            var suggestionsSkippedPoint = _suggestionsSkippedPoint;
            var hintShownPoint = _hintShownPoint;
            var applyTriggeredPoint = _applyTriggeredPoint;

            // Differences are Stopwatch ticks, converted to TimeSpan using Stopwatch.Frequency. A step with no
            // timestamp makes its span start or end at zero.
            return new[]
            {
                (TouchTypistEvent.WritingStopped,TouchTypistEvent.Triggered, FromStopwatchTicks(touchTypistTriggeredPoint - writingStoppedPoint)),
                (TouchTypistEvent.Triggered,TouchTypistEvent.HintShown, FromStopwatchTicks(hintShownPoint - touchTypistTriggeredPoint)),
                (TouchTypistEvent.HintShown,TouchTypistEvent.ApplyTriggered, FromStopwatchTicks(applyTriggeredPoint - hintShownPoint)),
                (TouchTypistEvent.HintShown,TouchTypistEvent.SuggestionSkipped, FromStopwatchTicks(suggestionsSkippedPoint - hintShownPoint))
            };
        }

        /// <summary>
        /// Multiplies by TicksPerSecond over Stopwatch.Frequency and truncates the result. For
        /// example, with a frequency of 3,000,000, a gap of 1,500,000 ticks gives 5,000,000
        /// TimeSpan ticks, which is half a second.
        /// </summary>
        private static TimeSpan FromStopwatchTicks(long stopwatchTicks)
        {
            return TimeSpan.FromTicks((long)(stopwatchTicks * ((double)TimeSpan.TicksPerSecond / Stopwatch.Frequency)));
        }
    }
}
