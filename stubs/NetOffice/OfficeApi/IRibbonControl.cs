// Stand-in for Office's object model: Office's IRibbonControl, over a NetOffice.StandIn.RibbonControl.
using NetOffice.StandIn;

namespace NetOffice.OfficeApi
{
    public class IRibbonControl : COMObject
    {
        public IRibbonControl(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        public string Id => Proxy<RibbonControl>(nameof(Id)).Id;

        public string Tag => Proxy<RibbonControl>(nameof(Tag)).Tag;

        /// <summary>The window the ribbon belongs to: a Word window, or an Outlook explorer or inspector.</summary>
        public object Context => Proxy<RibbonControl>(nameof(Context)).Context;
    }
}
