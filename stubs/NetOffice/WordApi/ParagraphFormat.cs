// Stand-in for Office's object model: Word's ParagraphFormat.
using NetOffice.StandIn;
using NetOffice.WordApi.Enums;

namespace NetOffice.WordApi
{
    public class ParagraphFormat : COMObject
    {
        public ParagraphFormat(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        private ParagraphFormatModel Model => Proxy<ParagraphFormatModel>("ParagraphFormat");

        /// <summary>A copy that no longer follows the paragraphs.</summary>
        public ParagraphFormat Duplicate => new ParagraphFormat(this, Model.Copy());

        public float SpaceAfter => Model.SpaceAfter;

        public int SpaceAfterAuto => Model.SpaceAfterAuto;

        public WdLineSpacing LineSpacingRule => Model.LineSpacingRule;

        public float LineSpacing => Model.LineSpacing;
    }
}
