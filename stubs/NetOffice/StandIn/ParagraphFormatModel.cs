// Stand-in for Office's object model: the paragraph format of an in-memory Word document.
using NetOffice.WordApi.Enums;

namespace NetOffice.StandIn
{
    /// <summary>The paragraph spacing every paragraph of a document has (Word's default style).</summary>
    internal sealed class ParagraphFormatModel
    {
        public float SpaceAfter { get; set; } = 8f;

        public int SpaceAfterAuto { get; set; }

        public WdLineSpacing LineSpacingRule { get; set; } = WdLineSpacing.wdLineSpaceMultiple;

        /// <summary>In points; 12 is one line.</summary>
        public float LineSpacing { get; set; } = 12.95f;

        public ParagraphFormatModel Copy() => (ParagraphFormatModel)MemberwiseClone();
    }
}
