/*
 * Computes percentiles over numeric samples that each carry a context value. Calculate copies and
 * sorts the samples once, then maps each requested percentile to an interpolated value, keeping
 * the context of the lower neighbouring sample.
 */
using System.Collections.Generic;
using System.Linq;

namespace Elvera.Desktop.Gnar.PerformanceMetrics
{
    internal static class PercentileCalculator
    {
        public static IEnumerable<(double value, TContext context)> Calculate<TContext>(IEnumerable<(double, TContext)> values, IEnumerable<double> percentiles)
        {
            var sortedSequence = values.ToArray();
            // The tuple comparison orders by the double first and only looks at the context on
            // ties.
            System.Array.Sort(sortedSequence, Comparer<(double, TContext)>.Create((x, y) => x.CompareTo(y)));
            return percentiles.Select(percentile => PercentileFor(sortedSequence, percentile));
        }

        private static (double value, TContext context) PercentileFor<TContext>((double value, TContext context)[] sortedSequence, double percentile)
        {
            // The percentile is a fraction from 0 to 1. With values 10, 20, 30, 40 and 0.5,
            // floatIndex is 1.5, so the result is 20·0.5 + 30·0.5 = 25, with 20's context. The
            // sequence must hold at least one value.
            var floatIndex = percentile * (sortedSequence.Length - 1);
            var lessIndex = (int)floatIndex;
            var rest = floatIndex - lessIndex;
            var lessCaseItem = sortedSequence[lessIndex];
            // With percentile 1.0 the index lands on the last element, so that element is returned
            // unchanged.
            if (lessIndex + 1 < sortedSequence.Length)
            {
                var greaterCaseItem = sortedSequence[lessIndex + 1];
                return (lessCaseItem.value * (1 - rest) + greaterCaseItem.value * rest, lessCaseItem.context);
            }
            return lessCaseItem;
        }
    }
}
