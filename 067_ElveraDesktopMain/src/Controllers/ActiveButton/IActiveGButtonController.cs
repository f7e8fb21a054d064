namespace Elvera.Desktop.Main.Controllers.ActiveButton
{
    /// <summary>
    /// TODO
    /// </summary>
    public interface IActiveGButtonController
    {
    }
}
