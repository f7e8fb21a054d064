// Stand-in for Office's object model: Word's Font, the character formatting of a range.
using NetOffice.StandIn;
using NetOffice.WordApi.Enums;

namespace NetOffice.WordApi
{
    /// <summary>
    /// Reads give the value all characters of the range share, or Word's 9999999 (an empty name)
    /// when they differ; writes set every character.
    /// </summary>
    public class Font : COMObject
    {
        public Font(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        private Span Span => Proxy<Span>("Font");

        public WdUnderline Underline
        {
            get => Span.Doc.Read(Span.Start, Span.End, f => f.Underline, (WdUnderline)WordDoc.Undefined);
            set => Span.Doc.Write(Span.Start, Span.End, f => { f.Underline = value; return f; });
        }

        public WdColor UnderlineColor
        {
            get => Span.Doc.Read(Span.Start, Span.End, f => f.UnderlineColor, (WdColor)WordDoc.Undefined);
            set => Span.Doc.Write(Span.Start, Span.End, f => { f.UnderlineColor = value; return f; });
        }

        public string Name => Span.Doc.Read(Span.Start, Span.End, f => f.FontName, string.Empty);

        public float Size => Span.Doc.Read(Span.Start, Span.End, f => f.FontSize, WordDoc.Undefined);

        public Shading Shading => new Shading(this, Span);
    }
}
