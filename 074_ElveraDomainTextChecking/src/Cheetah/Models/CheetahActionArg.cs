namespace Elvera.Domain.TextChecking.Cheetah.Models
{
    /// <summary>
    /// The value given for an action's argument of this name.
    /// </summary>
    public record CheetahActionArg(string Name, string Value);
}
