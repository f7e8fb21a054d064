using NetOffice.OfficeApi;

namespace Elvera.AddIn.UI.View.Ribbon
{
    public interface IXmlRibbonHasGetPressed
    {
        bool GetPressed(IRibbonControl control);
    }
}
