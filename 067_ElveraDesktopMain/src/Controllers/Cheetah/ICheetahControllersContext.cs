namespace Elvera.Desktop.Main.Controllers.Cheetah
{
    /// <summary>
    /// TODO
    /// </summary>
    public interface ICheetahControllersContext
    {
    }
}
