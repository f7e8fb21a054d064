namespace Elvera.Desktop.Main.Domain
{
    /// <summary>
    /// TODO
    /// </summary>
    public interface IDomainAssistantViewModel
    {
    }
}
