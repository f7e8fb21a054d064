// Stand-in for Office's object model: Outlook's Selection, the items selected in an explorer.
using System.Collections.Generic;

namespace NetOffice.OutlookApi
{
    public class Selection : COMObject
    {
        public Selection(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        private List<StandIn.OutlookMail> Items => Proxy<List<StandIn.OutlookMail>>("Selection");

        public int Count => Items.Count;

        /// <summary>The item (a MailItem) at a 1-based index.</summary>
        public object this[int index] => new MailItem(this, Items[index - 1]);
    }
}
