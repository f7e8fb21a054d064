namespace Elvera.Domain.TextChecking.TouchTypist.Enums
{
    public enum TouchTypistActionType
    {
        Impression,
        Applied,
        Skipped,
        LookedPreview,
        AppliedPreview,
        RejectedPreview,
        LookedRevert,
        AppliedRevert
    }
}
