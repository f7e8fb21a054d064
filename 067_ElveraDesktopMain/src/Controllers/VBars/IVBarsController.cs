namespace Elvera.Desktop.Main.Controllers.VBars
{
    /// <summary>
    /// TODO
    /// </summary>
    public interface IVBarsController
    {
    }
}
