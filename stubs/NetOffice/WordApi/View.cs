// Stand-in for Office's object model: Word's View of a window.
using NetOffice.StandIn;

namespace NetOffice.WordApi
{
    public class View : COMObject
    {
        public View(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        public Zoom Zoom => new Zoom(this, Proxy<WordWin>(nameof(Zoom)));
    }
}
