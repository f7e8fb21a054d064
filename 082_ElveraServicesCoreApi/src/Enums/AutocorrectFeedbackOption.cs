namespace Elvera.Services.CoreApi.Enums
{
    /// <summary>
    /// What became of an autocorrection: kept, or reverted by the user.
    /// </summary>
    public enum AutocorrectFeedbackOption
    {
        Accepted,
        Reverted,
    }
}
