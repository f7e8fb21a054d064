namespace Elvera.Desktop.Main.Controllers.Cheetah
{
    /// <summary>
    /// What the AI writing pins at the attached field, taken down while its card is open.
    /// </summary>
    public interface ICheetahPinsController
    {
        void Stop();
    }
}
