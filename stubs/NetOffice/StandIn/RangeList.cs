// Stand-in for Office's object model: the ranges a Word collection (words, characters) holds.
using System.Collections.Generic;
using System.Linq;

namespace NetOffice.StandIn
{
    internal sealed class RangeList
    {
        internal RangeList(WordDoc doc, IEnumerable<(int Start, int End)> bounds)
        {
            Doc = doc;
            Bounds = bounds.ToList();
        }

        public WordDoc Doc { get; }

        public List<(int Start, int End)> Bounds { get; }

        /// <summary>The items that share text with span, or the one at an empty span.</summary>
        public static RangeList Intersecting(WordDoc doc, List<(int Start, int End)> bounds, Span span) =>
            new RangeList(doc, bounds.Where(b => span.Collapsed
                ? b.Start <= span.Start && span.Start < b.End
                : b.Start < span.End && span.Start < b.End));
    }
}
