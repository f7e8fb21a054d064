/*
 * Outcome categories with Group counterparts, then detail items, then host and site names. Values
 * are implicit and sequential, so inserting a member shifts every later value and anything stored
 * by number.
 */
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

        Delivery,
        StyleGuideAccuracy,
        Plagiarism,
        OutcomePlagarism,
        AdvancedIssues,
        Muted,

        Word,
        Outlook,
        GoogleDocs,
        SharepointOnline,
        LinkedIn,
        SalesForce,
        ServiceNow,
        JiraBoard,
        YouTube,
        Twitter,
        LinkedIn_AboutProfile,
        LinkedIn_AddCertification,
    }
}
