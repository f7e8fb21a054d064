// Stand-in for Office's object model: Word's Shading of a range's characters.
using NetOffice.StandIn;
using NetOffice.WordApi.Enums;

namespace NetOffice.WordApi
{
    public class Shading : COMObject
    {
        public Shading(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        private Span Span => Proxy<Span>("Shading");

        /// <summary>The background colour the characters share, or 9999999 when they differ.</summary>
        public WdColor BackgroundPatternColor
        {
            get => Span.Doc.Read(Span.Start, Span.End, f => f.Background, (WdColor)WordDoc.Undefined);
            set => Span.Doc.Write(Span.Start, Span.End, f => { f.Background = value; return f; });
        }
    }
}
