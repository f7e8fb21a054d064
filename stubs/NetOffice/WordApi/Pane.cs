// Stand-in for Office's object model: Word's Pane (a window has one).
using NetOffice.StandIn;

namespace NetOffice.WordApi
{
    public class Pane : COMObject
    {
        public Pane(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        /// <summary>The width of the text between the margins, in points.</summary>
        public int BrowseWidth => System.Math.Max((int)WordWin.Margin, Proxy<WordWin>(nameof(BrowseWidth)).Width - 2 * (int)WordWin.Margin);

        public int Creator => Window.WordCreator;
    }
}
