namespace Elvera.Domain.Application.View.Cheetah
{
    /// <summary>
    /// TODO
    /// </summary>
    public interface ICheetahViewModel
    {
    }
}
