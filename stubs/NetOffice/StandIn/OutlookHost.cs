// Stand-in for Office's object model: a running Outlook, with what its user does (receive and
// select mails, reply inline, compose or open a mail in its own window, save, send, close, switch
// folders, quit) and the events Outlook raises for it. Mails are edited in a Word of its own.
using System;
using System.Collections.Generic;
using System.Linq;
using NetOffice.OutlookApi;
using NetOffice.OutlookApi.Enums;

namespace NetOffice.StandIn
{
    /// <summary>
    /// A running Outlook. The object itself is what Outlook hands an add-in as its application
    /// (wrap it with <c>new NetOffice.OutlookApi.Application(null, host)</c>).
    /// </summary>
    public sealed class OutlookHost : IOfficeApplication
    {
        private readonly List<OutlookInspector> inspectors = new List<OutlookInspector>();

        public OutlookHost(string version = "16.0")
        {
            Version = version;
            Editor = new WordHost(version, false);
            Explorer = new OutlookExplorer(this);
        }

        public string Name => "Outlook";

        public string Version { get; }

        /// <summary>The Word that edits the mails being written.</summary>
        public WordHost Editor { get; }

        public OutlookExplorer Explorer { get; }

        public IReadOnlyList<OutlookInspector> Inspectors => inspectors;

        public OutlookInspector ActiveInspector => inspectors.LastOrDefault();

        internal QuitEventHandler Quitting;

        /// <summary>A mail arrives in the folder shown.</summary>
        public OutlookMail Receive(string subject, string body, OlBodyFormat format = OlBodyFormat.olFormatHTML)
        {
            var mail = new OutlookMail(this, subject, body, format);
            Explorer.Items.Add(mail);
            return mail;
        }

        /// <summary>Selects mails in the folder shown.</summary>
        public void Select(params OutlookMail[] mails)
        {
            Explorer.Selection.Clear();
            Explorer.Selection.AddRange(mails);
            Explorer.SelectionChange?.Invoke();
        }

        /// <summary>
        /// Replies inline to the selected mail: the reply opens in the reading pane, above the
        /// quoted mail (in an HTML division for an HTML mail, under a divider line for plain text).
        /// </summary>
        public OutlookMail Reply()
        {
            var original = Explorer.Selection.FirstOrDefault() ?? throw new InvalidOperationException("No mail is selected.");
            var reply = new OutlookMail(this, "RE: " + original.Subject, string.Empty, original.BodyFormat);
            var html = original.BodyFormat == OlBodyFormat.olFormatHTML;
            var quote = (html ? "Subject: " + original.Subject + "\r" : "-----Original Message-----\r") + original.Body;
            var doc = OpenEditor(reply, "\r" + quote);
            if (html)
            {
                doc.HtmlDivisions.Add(doc.NewSpan(1, doc.Length));
            }

            Explorer.InlineResponse = reply;
            Explorer.InlineResponseOpened?.Invoke(new MailItem(null, reply));
            return reply;
        }

        /// <summary>Writes a new mail in a window of its own.</summary>
        public OutlookInspector Compose(string subject, string body = "", OlBodyFormat format = OlBodyFormat.olFormatHTML)
        {
            var mail = new OutlookMail(this, subject, body, format);
            OpenEditor(mail, body);
            return AddInspector(mail);
        }

        /// <summary>Opens a mail of the folder in a window of its own.</summary>
        public OutlookInspector Open(OutlookMail mail)
        {
            OpenEditor(mail, mail.Body);
            return AddInspector(mail);
        }

        /// <summary>Saves a mail being written; false when an add-in cancelled.</summary>
        public bool Save(OutlookMail mail) => OutlookMail.Raise(mail.Write);

        /// <summary>Outlook's periodic save of a mail being written; false when cancelled.</summary>
        public bool AutoSave(OutlookMail mail) => OutlookMail.Raise(mail.BeforeAutoSave);

        /// <summary>Sends a mail and closes it; false when an add-in cancelled.</summary>
        public bool Send(OutlookMail mail)
        {
            if (!OutlookMail.Raise(mail.Send))
            {
                return false;
            }

            Discard(mail);
            return true;
        }

        /// <summary>Closes a mail being written; false when an add-in cancelled.</summary>
        public bool Close(OutlookMail mail)
        {
            if (!OutlookMail.Raise(mail.Close))
            {
                return false;
            }

            Discard(mail);
            return true;
        }

        /// <summary>Shows another folder; the reply written inline is put away. False when cancelled.</summary>
        public bool SwitchFolder(string folder)
        {
            var cancel = false;
            Explorer.BeforeFolderSwitch?.Invoke(new COMObject(null, folder), ref cancel);
            if (cancel)
            {
                return false;
            }

            if (Explorer.InlineResponse != null)
            {
                Discard(Explorer.InlineResponse);
            }

            Explorer.Folder = folder;
            Explorer.Items.Clear();
            Explorer.Selection.Clear();
            return true;
        }

        public void Quit() => Quitting?.Invoke();

        private WordDoc OpenEditor(OutlookMail mail, string text)
        {
            mail.Editor = Editor.AddDocument(string.IsNullOrEmpty(mail.Subject) ? "Untitled" : mail.Subject, text);
            return mail.Editor;
        }

        private OutlookInspector AddInspector(OutlookMail mail)
        {
            var inspector = new OutlookInspector(this, mail);
            inspectors.Add(inspector);
            return inspector;
        }

        private void Discard(OutlookMail mail)
        {
            if (Explorer.InlineResponse == mail)
            {
                Explorer.InlineResponse = null;
            }

            inspectors.RemoveAll(i => i.Mail == mail);
            if (mail.Editor != null)
            {
                var text = mail.Editor.Text;
                Editor.Remove(mail.Editor);
                mail.Editor = null;
                mail.Body = text;
            }
        }
    }
}
