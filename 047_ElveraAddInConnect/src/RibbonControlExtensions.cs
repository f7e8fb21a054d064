/*
 * Derives a window id from the hash code of the ribbon control's context.
 */
using NetOffice.OfficeApi;
using NetOffice.OfficeApi.Enums;

namespace Elvera.AddIn.Connect
{
    public static class RibbonControlExtensions
    {
        public static int GetWindowId(this IRibbonControl control) => control.Context.GetHashCode();
    }
}
