namespace Elvera.AddIn.Model.UE.ViewModel
{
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
