/*
 * Computes percentiles of a set of numbers by linear interpolation between the two nearest sorted
 * values, where a percentile is a fraction: 0 gives the smallest value and 1 the largest.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elvera.Desktop.Metrics.PerformanceMetrics
{
    internal static class PercentileCalculator
    {
        public static IEnumerable<double> Calculate(IEnumerable<double> values, IEnumerable<double> percentiles)
        {
            // The input is copied and sorted once, before the lazy Select runs, so every requested
            // percentile reads the same sorted array.
            var sequence = values.ToArray();
            Array.Sort(sequence);
            return percentiles.Select(percentile => PercentileFor(sequence, percentile));
        }

        // https://skidmore.smartcatalogiq.com/2017-2018/Course-Catalog/Applied-Mathematics---MATH/MATH-315-Snapshot-Final.pdf#:~:text=P-th%20percentile%20with%20interpolation%20method,%3F%3F%3F%CE%BB(),%3F%3F%3F%200,%3F%3F%3F%202.
        private static double PercentileFor(double[] sortedSequence, double percentile)
        {
            // Example: sorted [10,20,30,40,50] with percentile 0.9 gives fraction 3.6, so the
            // result is 40*0.4 + 50*0.6 = 46; with percentile 1.0 the fraction is 4, there is no
            // next element, and 50 is returned.
            var fraction = percentile * (sortedSequence.Length - 1);
            var integerPart = (int)fraction;
            var floatingPart = fraction - integerPart;

            return integerPart + 1 < sortedSequence.Length
                ? sortedSequence[integerPart] * (1.0 - floatingPart) + sortedSequence[integerPart + 1] * floatingPart
                : sortedSequence[integerPart];
        }
    }
}
