// Stand-in for Office's object model: Word's Windows, the windows of a document.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NetOffice.StandIn;

namespace NetOffice.WordApi
{
    public class Windows : COMObject, IEnumerable<Window>
    {
        public Windows(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        private WordDoc Doc => Proxy<WordDoc>("Windows");

        public IEnumerator<Window> GetEnumerator() =>
            Doc.WindowList.ToList().Select(w => new Window(this, w)).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
