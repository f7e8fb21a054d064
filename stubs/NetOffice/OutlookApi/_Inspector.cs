// Stand-in for Office's object model: Outlook's _Inspector. Outlook hands a ribbon either kind of
// window as its context, so Class and Application answer for an explorer as well.
using NetOffice.OutlookApi.Enums;
using NetOffice.StandIn;
using NetOffice.WordApi;

namespace NetOffice.OutlookApi
{
    public class _Inspector : COMObject
    {
        public _Inspector(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        public _Inspector(COMObject replacedObject)
            : base(replacedObject)
        {
        }

        private OutlookInspector Model => Proxy<OutlookInspector>("Inspector");

        public OlObjectClass Class => Proxy<IOutlookWindow>(nameof(Class)).Class;

        public Application Application => new Application(this, Proxy<IOutlookWindow>(nameof(Application)).Host);

        public string Caption => Model.Caption;

        public int Left => Model.Left;

        public int Top => Model.Top;

        public int Width => Model.Width;

        public int Height => Model.Height;

        /// <summary>The item (a MailItem) the inspector shows.</summary>
        public object CurrentItem => new MailItem(this, Model.Mail);

        public OlEditorType EditorType => OlEditorType.olEditorWord;

        /// <summary>True while the mail is open in Word.</summary>
        public bool IsWordMail() => Model.Mail.Editor != null;

        /// <summary>The Word document (a Document) the mail is edited in.</summary>
        public object WordEditor => new Document(this, Model.Mail.Editor);

        public void Display() => Model.Display();
    }
}
