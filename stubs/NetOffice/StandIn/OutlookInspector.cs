// Stand-in for Office's object model: an Outlook window that shows one mail (an inspector).
using NetOffice.OutlookApi.Enums;

namespace NetOffice.StandIn
{
    public sealed class OutlookInspector : IOutlookWindow
    {
        internal OutlookInspector(OutlookHost host, OutlookMail mail)
        {
            Host = host;
            Mail = mail;
        }

        public OutlookHost Host { get; }

        public OutlookMail Mail { get; }

        public OlObjectClass Class => OlObjectClass.olInspector;

        public string Caption => (string.IsNullOrEmpty(Mail.Subject) ? "Untitled" : Mail.Subject) + " - Message";

        public int Left => 100;

        public int Top => 100;

        public int Width => 900;

        public int Height => 700;

        public void Display()
        {
            if (Mail.Editor != null)
            {
                Host.Editor.Activate(Mail.Editor.WindowList[0]);
            }
        }
    }
}
