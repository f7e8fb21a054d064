// Stand-in for Office's object model: Outlook's main window (a folder's mails, the selection and
// the reply being written inline).
using System;
using System.Collections.Generic;
using NetOffice.OutlookApi;
using NetOffice.OutlookApi.Enums;

namespace NetOffice.StandIn
{
    public sealed class OutlookExplorer : IOutlookWindow
    {
        internal OutlookExplorer(OutlookHost host)
        {
            Host = host;
        }

        public OutlookHost Host { get; }

        public OlObjectClass Class => OlObjectClass.olExplorer;

        public string Caption => Folder + " - Outlook";

        public string Folder { get; internal set; } = "Inbox";

        public int Left => 0;

        public int Top => 0;

        public int Width => 1280;

        public int Height => 800;

        /// <summary>The mails of the folder shown.</summary>
        public List<OutlookMail> Items { get; } = new List<OutlookMail>();

        public List<OutlookMail> Selection { get; } = new List<OutlookMail>();

        /// <summary>The reply being written in the reading pane, if any.</summary>
        public OutlookMail InlineResponse { get; internal set; }

        internal ExplorerSelectionChangeEventHandler SelectionChange;
        internal BeforeFolderSwitchEventHandler BeforeFolderSwitch;
        internal InlineResponseEventHandler InlineResponseOpened;

        /// <summary>Shows the window, and the inline reply in it.</summary>
        public void Display()
        {
            if (InlineResponse?.Editor != null)
            {
                Host.Editor.Activate(InlineResponse.Editor.WindowList[0]);
            }
        }

        /// <summary>Runs a ribbon command by its Office id; the reading pane knows "Reply".</summary>
        internal void ExecuteMso(string idMso)
        {
            if (idMso != "Reply")
            {
                throw new ArgumentException("Value does not fall within the expected range.", nameof(idMso));
            }

            Host.Reply();
        }
    }
}
