namespace Elvera.AddIn.Model.UE.ViewModel
{
    /// <summary>
    /// One mark the overlay draws over the document: a rectangle in screen coordinates (the text
    /// it marks), underlined or highlighted in a color.
    /// </summary>
    public class Correction
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public CorrectionColor Color { get; set; }

        public CorrectionType Type { get; set; }
    }

    /// <summary>
    /// The app-named members are looked up by checking-filter name in OverlayUnderlinesMarker.
    /// Green marks completed alerts. Yellow and Red are the fallbacks when no app matches.
    /// </summary>
    public enum CorrectionColor
    {
        Green,
        Yellow,
        Blue,
        Red,

        // App Colors
        Correctness,
        Clarity,
        Engagement,
        Delivery,

        // StyleGuide
        StyleGuide,

        // OP
        OutcomePlagiarism,
    }

    public enum CorrectionType
    {
        Underline,
        Highlight,
    }
}
