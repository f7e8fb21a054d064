using NetOffice.OfficeApi;

namespace Elvera.AddIn.UI.View.Ribbon
{
    public interface IXmlRibbonHasGetEnabled
    {
        bool GetEnabled(IRibbonControl control);
    }
}
