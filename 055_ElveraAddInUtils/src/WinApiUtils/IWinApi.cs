namespace Elvera.AddIn.Utils.WinApiUtils
{
    /// <summary>
    /// The Windows calls of the add-in's settings, behind an interface; the settings take it from the
    /// kernel. No member of it is called yet.
    /// </summary>
    public interface IWinApi
    {
    }
}
