// Stand-in for Office's object model: a mail item of an in-memory Outlook.
using System;
using NetOffice.OutlookApi;
using NetOffice.OutlookApi.Enums;

namespace NetOffice.StandIn
{
    /// <summary>A mail. While it is being written (inline or in an inspector) Word edits it in <see cref="Editor"/>.</summary>
    public sealed class OutlookMail
    {
        private static long lastCreation = DateTime.Now.Ticks;

        internal OutlookMail(OutlookHost host, string subject, string body, OlBodyFormat format)
        {
            Host = host;
            Subject = subject;
            Body = body;
            BodyFormat = format;
            // Each mail has its own creation time, as Outlook tells items apart by it.
            CreationTime = new DateTime(System.Threading.Interlocked.Increment(ref lastCreation));
        }

        public OutlookHost Host { get; }

        public string Subject { get; }

        public OlBodyFormat BodyFormat { get; }

        public DateTime CreationTime { get; }

        /// <summary>The body as received, or as it stands in the editor while the mail is written.</summary>
        public string Body
        {
            get => Editor != null ? Editor.Text : body;
            internal set => body = value;
        }

        private string body;

        /// <summary>The document Word edits this mail in, while it is open.</summary>
        public WordDoc Editor { get; internal set; }

        internal ItemCancelEventHandler Write;
        internal ItemCancelEventHandler Send;
        internal ItemCancelEventHandler Close;
        internal ItemCancelEventHandler BeforeAutoSave;

        internal static bool Raise(ItemCancelEventHandler handler)
        {
            var cancel = false;
            handler?.Invoke(ref cancel);
            return !cancel;
        }
    }
}
