namespace Elvera.Domain.TextChecking.Cheetah.Models
{
    /// <summary>
    /// How the user opened the assistant.
    /// </summary>
    public enum CheetahEntryPoint
    {
        Ideation,
        QuickReply,
        QuickRewrite,
        Rewrite,
        PushRewrite,
        AppActionDeeplink,
        Compliance
    }
}
