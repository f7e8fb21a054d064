// Stand-in for Office's object model: Word's Hyperlinks, the links in a range.
using System.Collections.Generic;
using System.Linq;
using NetOffice.StandIn;

namespace NetOffice.WordApi
{
    public class Hyperlinks : COMObject
    {
        public Hyperlinks(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        private List<HyperlinkModel> Items
        {
            get
            {
                var span = Proxy<Span>("Hyperlinks");
                return span.Doc.Hyperlinks
                    .Where(h => h.Span.Start < span.End && span.Start < h.Span.End)
                    .OrderBy(h => h.Span.Start)
                    .ToList();
            }
        }

        public int Count => Items.Count;

        public Hyperlink this[int index] => new Hyperlink(this, Items[index - 1]);
    }
}
