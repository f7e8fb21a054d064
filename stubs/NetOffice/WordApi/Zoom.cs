// Stand-in for Office's object model: Word's Zoom of a window's view.
using NetOffice.StandIn;

namespace NetOffice.WordApi
{
    public class Zoom : COMObject
    {
        public Zoom(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        public int Percentage => Proxy<WordWin>(nameof(Percentage)).ZoomPercentage;
    }
}
