/*
 * Lets a ribbon part supply the supertip text for a given control.
 */
using NetOffice.OfficeApi;

namespace Elvera.AddIn.UI.View.Ribbon
{
    public interface IXmlRibbonHasGetSupertip
    {
        string GetSupertip(IRibbonControl control);
    }
}
