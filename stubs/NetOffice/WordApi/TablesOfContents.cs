// Stand-in for Office's object model: Word's TablesOfContents of a document.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NetOffice.StandIn;

namespace NetOffice.WordApi
{
    public class TablesOfContents : COMObject, IEnumerable<TableOfContents>
    {
        public TablesOfContents(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        public IEnumerator<TableOfContents> GetEnumerator() =>
            Proxy<WordDoc>("TablesOfContents").TablesOfContents.ToList().Select(t => new TableOfContents(this, t)).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
