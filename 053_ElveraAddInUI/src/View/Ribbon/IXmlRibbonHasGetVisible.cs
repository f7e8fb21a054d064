/*
 * Lets a ribbon part decide whether a given control is visible.
 */
using NetOffice.OfficeApi;

namespace Elvera.AddIn.UI.View.Ribbon
{
    public interface IXmlRibbonHasGetVisible
    {
        bool GetVisible(IRibbonControl control);
    }
}
