// Stand-in for Office's object model: Office's IRibbonUI, over a NetOffice.StandIn.RibbonUI.
using NetOffice.StandIn;

namespace NetOffice.OfficeApi
{
    public class IRibbonUI : COMObject
    {
        public IRibbonUI(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        /// <summary>Has Office ask the add-in again for every control's state.</summary>
        public void Invalidate() => Proxy<RibbonUI>(nameof(Invalidate)).Invalidations++;

        public void ActivateTab(string controlId) => Proxy<RibbonUI>(nameof(ActivateTab)).ActiveTab = controlId;
    }
}
