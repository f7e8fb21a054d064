using NetOffice.OfficeApi;

namespace Elvera.AddIn.UI.View.Ribbon
{
    public interface IXmlRibbonHasGetImage
    {
        object GetImage(IRibbonControl control);
    }
}
