namespace Elvera.AddIn.Interfaces {
    public enum OutcomeApp {
        CorrectnessGroup,
        Correctness,

        ClarityGroup,
        Clarity,

        EngagementGroup,
        Engagement,

        DeliveryGroup,
        Tone,
        OutcomePlagiarism,
        Advanced,
        OutcomeMuted,

        StyleGuideGroup,
        StyleGuide,
    }
}
