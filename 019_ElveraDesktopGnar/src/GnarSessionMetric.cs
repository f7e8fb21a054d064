/*
 * Holds one integer session metric that callers can raise by any step (negative steps lower it),
 * bump by one, overwrite or zero.
 */
using System.Diagnostics.CodeAnalysis;

namespace Elvera.Desktop.Gnar
{
    public class GnarSessionMetric
    {
        public int Value { get; private set; }

        public void IncreaseBy(int increment)
        {
            Value += increment;
        }

        public void Increment()
        {
            IncreaseBy(1);
        }

        public void Set(int value)
        {
            Value = value;
        }

        public void Reset()
        {
            Value = 0;
        }
    }
}
