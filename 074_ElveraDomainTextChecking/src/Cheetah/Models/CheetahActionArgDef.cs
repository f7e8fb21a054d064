namespace Elvera.Domain.TextChecking.Cheetah.Models
{
    /// <summary>
    /// A value an action takes, by its name.
    /// </summary>
    public record CheetahActionArgDef(string Name);
}
