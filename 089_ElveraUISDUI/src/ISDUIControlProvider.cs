namespace Elvera.UI.SDUI
{
    /// <summary>
    /// TODO
    /// </summary>
    public interface ISDUIControlProvider
    {
    }
}
