namespace Elvera.Desktop.Core.InProductOnboarding
{
    /// <summary>
    /// TODO
    /// </summary>
    public interface IInProductOnboardingManager
    {
    }
}
