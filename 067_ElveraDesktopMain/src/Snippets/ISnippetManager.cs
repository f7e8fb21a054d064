namespace Elvera.Desktop.Main.Snippets
{
    /// <summary>
    /// TODO
    /// </summary>
    public interface ISnippetManager
    {
    }
}
