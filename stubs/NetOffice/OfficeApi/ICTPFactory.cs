// Stand-in for Office's object model: Office's custom task pane factory.
using NetOffice.StandIn;

namespace NetOffice.OfficeApi
{
    public class ICTPFactory : COMObject
    {
        public ICTPFactory(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        /// <summary>
        /// Creates a task pane holding the control registered under a ProgId, for a window (a Word
        /// window, or an Outlook inspector or explorer; the active one when none is given).
        /// </summary>
        public CustomTaskPane CreateCTP(string ctpAxID, string ctpTitle, object ctpParentWindow = null) =>
            new CustomTaskPane(this, Proxy<TaskPaneFactory>(nameof(CreateCTP)).Create(ctpAxID, ctpTitle, ctpParentWindow));
    }
}
