// Stand-in for Office's object model: Outlook's _Explorer, over a NetOffice.StandIn.OutlookExplorer.
using NetOffice.OfficeApi;
using NetOffice.OutlookApi.Enums;
using NetOffice.StandIn;
using NetOffice.WordApi;

namespace NetOffice.OutlookApi
{
    public class _Explorer : COMObject
    {
        public _Explorer(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        public _Explorer(COMObject replacedObject)
            : base(replacedObject)
        {
        }

        internal OutlookExplorer Model => Proxy<OutlookExplorer>("Explorer");

        public OlObjectClass Class => Proxy<IOutlookWindow>(nameof(Class)).Class;

        public string Caption => Model.Caption;

        public int Left => Model.Left;

        public int Top => Model.Top;

        public int Width => Model.Width;

        public int Height => Model.Height;

        public Selection Selection => new Selection(this, Model.Selection);

        /// <summary>The mail (a MailItem) being answered inline, or null.</summary>
        public object ActiveInlineResponse
        {
            get
            {
                var mail = Model.InlineResponse;
                return mail == null ? null : new MailItem(this, mail);
            }
        }

        /// <summary>The Word document (a Document) of the inline reply, or null.</summary>
        public object ActiveInlineResponseWordEditor
        {
            get
            {
                var doc = Model.InlineResponse?.Editor;
                return doc == null ? null : new Document(this, doc);
            }
        }

        public CommandBars CommandBars => new CommandBars(this, Model);

        public void Display() => Model.Display();
    }
}
