namespace Elvera.AddIn.Utils.WinApiUtils
{
    public class WinApi : IWinApi
    {
    }
}
