/*
 * Reads a Word Range's Start and End lazily, once each, and returns the cached values after that;
 * Invalidate makes the next read come from the live range.
 */
using NetOffice.WordApi;

namespace Elvera.AddIn.Model
{
    public class RangeCached
    {
        private readonly Range range;
        private int? start;
        private int? end;

        public int Start => start ?? (start = range.Start).Value;

        public int End => end ?? (end = range.End).Value;

        public RangeCached(Range range)
        {
            this.range = range;
        }

        public void Invalidate()
        {
            start = null;
            end = null;
        }
    }
}
