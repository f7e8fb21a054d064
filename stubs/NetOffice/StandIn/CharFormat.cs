// Stand-in for Office's object model: the formatting of one character of an in-memory document.
using NetOffice.WordApi.Enums;

namespace NetOffice.StandIn
{
    /// <summary>The character formatting that the add-in reads and writes.</summary>
    internal struct CharFormat
    {
        public WdUnderline Underline;
        public WdColor UnderlineColor;
        public WdColor Background;
        public string FontName;
        public float FontSize;
        public bool NoProofing;

        public static CharFormat Default => new CharFormat
        {
            Underline = WdUnderline.wdUnderlineNone,
            UnderlineColor = WdColor.wdColorAutomatic,
            Background = WdColor.wdColorAutomatic,
            FontName = "Calibri",
            FontSize = 11f,
        };
    }
}
