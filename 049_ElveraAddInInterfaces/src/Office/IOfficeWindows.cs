/*
 * Adds access to Word's native active window on top of the current-window lookup.
 */
namespace Elvera.AddIn.Interfaces.Office
{
    public interface IOfficeWindows : ICurrentWindowProvider
    {
        NetOffice.WordApi.Window GetNativeActiveWindow();
    }
}
