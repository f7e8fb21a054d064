// Stand-in for Office's object model: Word's _Document, over an in-memory NetOffice.StandIn.WordDoc.
using System.Linq;
using System.Runtime.InteropServices;
using NetOffice.StandIn;
using NetOffice.WordApi.Enums;

namespace NetOffice.WordApi
{
    /// <summary>A document; once Word has closed it, every member fails as a disconnected object.</summary>
    public class _Document : COMObject
    {
        public _Document(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        internal WordDoc Doc
        {
            get
            {
                var doc = Proxy<WordDoc>("Document");
                if (doc.Closed)
                {
                    throw new COMException("The object invoked has disconnected from its clients.", unchecked((int)0x80010108));
                }

                return doc;
            }
        }

        public Application Application => new Application(this, Doc.Host);

        public string Name => Doc.Name;

        public string FullName => Doc.FullName;

        public bool Saved => Doc.Saved;

        public bool ShowSpellingErrors
        {
            get => Doc.ShowSpellingErrors;
            set => Doc.ShowSpellingErrors = value;
        }

        public bool ShowGrammaticalErrors
        {
            get => Doc.ShowGrammaticalErrors;
            set => Doc.ShowGrammaticalErrors = value;
        }

        public bool TrackRevisions => Doc.TrackRevisions;

        public bool ReadOnly => Doc.ReadOnly;

        public WdProtectionType ProtectionType => Doc.ProtectionType;

        /// <summary>The document's rights management.</summary>
        public OfficeApi.Permission Permission => new OfficeApi.Permission(this, Doc);

        /// <summary>Whether a compatibility option is on.</summary>
        public bool Compatibility(WdCompatibility type) => Doc.CompatibilityOptions.Contains(type);

        public Window ActiveWindow
        {
            get
            {
                var doc = Doc;
                var active = doc.Host.ActiveWindow;
                return new Window(this, active?.Document == doc ? active : doc.WindowList.First());
            }
        }

        public Windows Windows => new Windows(this, Doc);

        /// <summary>A range over the whole main story.</summary>
        public Range Range() => new Range(this, Doc.NewSpan(0, Doc.Length));

        public Paragraphs Paragraphs => new Paragraphs(this, Doc.NewSpan(0, Doc.Length));

        public StoryRanges StoryRanges => new StoryRanges(this, Doc);

        public TablesOfContents TablesOfContents => new TablesOfContents(this, Doc);

        public Variables Variables => new Variables(this, Doc);

        /// <summary>Office's custom document properties, a late-bound collection (Count, Item(i).Name/Value).</summary>
        public object CustomDocumentProperties => new DocumentProperties(Doc);

        public void UndoClear() => Doc.UndoClear();
    }
}
