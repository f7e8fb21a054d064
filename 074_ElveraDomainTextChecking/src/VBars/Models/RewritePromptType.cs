namespace Elvera.Domain.TextChecking.VBars.Models
{
    /// <summary>
    /// What a rewrite was asked for: the default rewrite, a rephrase, or the user's own prompt.
    /// </summary>
    public enum RewritePromptType
    {
        None,
        Rephrase,
        Custom
    }
}
