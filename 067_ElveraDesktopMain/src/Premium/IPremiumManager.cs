namespace Elvera.Desktop.Main.Premium
{
    /// <summary>
    /// TODO
    /// </summary>
    public interface IPremiumManager
    {
    }
}
