namespace Elvera.Domain.TextChecking.Cheetah.Models {
    /// <summary>
    /// The text a prompt was given to work on, handed back with the prompt's result.
    /// </summary>
    public class CheetahContext {
    }
}
