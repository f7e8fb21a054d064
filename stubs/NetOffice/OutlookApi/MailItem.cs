// Stand-in for Office's object model: Outlook's MailItem, with the events the add-in handles.
using System;
using NetOffice.OutlookApi.Enums;
using NetOffice.StandIn;

namespace NetOffice.OutlookApi
{
    public delegate void ItemCancelEventHandler(ref bool cancel);

    public class MailItem : COMObject
    {
        public MailItem(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        private OutlookMail Mail => Proxy<OutlookMail>("MailItem");

        public OlBodyFormat BodyFormat => Mail.BodyFormat;

        public DateTime CreationTime => Mail.CreationTime;

        public event ItemCancelEventHandler WriteEvent
        {
            add => Mail.Write += value;
            remove => Mail.Write -= value;
        }

        public event ItemCancelEventHandler SendEvent
        {
            add => Mail.Send += value;
            remove => Mail.Send -= value;
        }

        public event ItemCancelEventHandler CloseEvent
        {
            add => Mail.Close += value;
            remove => Mail.Close -= value;
        }

        public event ItemCancelEventHandler BeforeAutoSaveEvent
        {
            add => Mail.BeforeAutoSave += value;
            remove => Mail.BeforeAutoSave -= value;
        }
    }
}
