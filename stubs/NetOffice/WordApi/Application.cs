// Stand-in for Office's object model: Word's Application, over a NetOffice.StandIn.WordHost.
using System.Runtime.InteropServices;
using NetOffice.StandIn;

namespace NetOffice.WordApi
{
    public delegate void WindowSelectionChangeEventHandler(Selection sel);

    public delegate void WindowBeforeRightClickEventHandler(Selection sel, ref bool cancel);

    public delegate void DocumentBeforeCloseEventHandler(Document doc, ref bool cancel);

    public delegate void DocumentBeforeSaveEventHandler(Document doc, ref bool saveAsUI, ref bool cancel);

    public delegate void DocumentBeforePrintEventHandler(Document doc, ref bool cancel);

    public delegate void WindowSizeEventHandler(Document doc, Window wn);

    public delegate void WindowDeactivateEventHandler(Document doc, Window wn);

    public delegate void DocumentEventHandler(Document doc);

    public class Application : COMObject
    {
        public Application(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        /// <summary>The running Word, or null (or an error) when none runs; none is started.</summary>
        public static Application GetActiveInstance(bool throwOnError = false)
        {
            var host = WordHost.ActiveInstance;
            if (host == null)
            {
                if (throwOnError)
                {
                    throw new COMException("Operation unavailable.", unchecked((int)0x800401E3));
                }

                return null;
            }

            return new Application(null, host);
        }

        private WordHost Host(string member) => Proxy<WordHost>(member);

        public string Name => Proxy<IOfficeApplication>(nameof(Name)).Name;

        public string Version => Proxy<IOfficeApplication>(nameof(Version)).Version;

        public string Caption => Host(nameof(Caption)).Caption;

        public bool Visible
        {
            get => Host(nameof(Visible)).Visible;
            set => Host(nameof(Visible)).Visible = value;
        }

        public bool ScreenUpdating
        {
            get => Host(nameof(ScreenUpdating)).ScreenUpdating;
            set => Host(nameof(ScreenUpdating)).ScreenUpdating = value;
        }

        public Documents Documents => new Documents(this, Host(nameof(Documents)));

        public Document ActiveDocument =>
            new Document(this, Host(nameof(ActiveDocument)).ActiveDocument ?? throw NoDocument());

        public Selection Selection =>
            new Selection(this, (Host(nameof(Selection)).ActiveWindow ?? throw NoDocument()).Selection);

        public Options Options => new Options(this, Host(nameof(Options)));

        public UndoRecord UndoRecord => new UndoRecord(this, Host(nameof(UndoRecord)));

        public void Activate() => Host(nameof(Activate)).Visible = true;

        public void ScreenRefresh() => Host(nameof(ScreenRefresh)).ScreenRefreshCount++;

        public float PixelsToPoints(float pixels, object fVertical = null) => WordHost.PixelsToPoints(pixels);

        public float PointsToPixels(float points, object fVertical = null) => WordHost.PointsToPixels(points);

        public float PointsToLines(float points) => WordHost.PointsToLines(points);

        public event WindowSelectionChangeEventHandler WindowSelectionChangeEvent
        {
            add => Host(nameof(WindowSelectionChangeEvent)).WindowSelectionChange += value;
            remove => Host(nameof(WindowSelectionChangeEvent)).WindowSelectionChange -= value;
        }

        public event WindowBeforeRightClickEventHandler WindowBeforeRightClickEvent
        {
            add => Host(nameof(WindowBeforeRightClickEvent)).WindowBeforeRightClick += value;
            remove => Host(nameof(WindowBeforeRightClickEvent)).WindowBeforeRightClick -= value;
        }

        public event DocumentBeforeCloseEventHandler DocumentBeforeCloseEvent
        {
            add => Host(nameof(DocumentBeforeCloseEvent)).DocumentBeforeClose += value;
            remove => Host(nameof(DocumentBeforeCloseEvent)).DocumentBeforeClose -= value;
        }

        public event DocumentBeforeSaveEventHandler DocumentBeforeSaveEvent
        {
            add => Host(nameof(DocumentBeforeSaveEvent)).DocumentBeforeSave += value;
            remove => Host(nameof(DocumentBeforeSaveEvent)).DocumentBeforeSave -= value;
        }

        public event DocumentBeforePrintEventHandler DocumentBeforePrintEvent
        {
            add => Host(nameof(DocumentBeforePrintEvent)).DocumentBeforePrint += value;
            remove => Host(nameof(DocumentBeforePrintEvent)).DocumentBeforePrint -= value;
        }

        public event WindowSizeEventHandler WindowSizeEvent
        {
            add => Host(nameof(WindowSizeEvent)).WindowSize += value;
            remove => Host(nameof(WindowSizeEvent)).WindowSize -= value;
        }

        public event DocumentEventHandler DocumentOpenEvent
        {
            add => Host(nameof(DocumentOpenEvent)).DocumentOpen += value;
            remove => Host(nameof(DocumentOpenEvent)).DocumentOpen -= value;
        }

        public event DocumentEventHandler NewDocumentEvent
        {
            add => Host(nameof(NewDocumentEvent)).NewDocument += value;
            remove => Host(nameof(NewDocumentEvent)).NewDocument -= value;
        }

        public event WindowDeactivateEventHandler WindowDeactivateEvent
        {
            add => Host(nameof(WindowDeactivateEvent)).WindowDeactivate += value;
            remove => Host(nameof(WindowDeactivateEvent)).WindowDeactivate -= value;
        }

        /// <summary>Word's answer when a document is asked for and none is open.</summary>
        internal static COMException NoDocument() =>
            new COMException("This command is not available because no document is open.", unchecked((int)0x800A1098));
    }
}
