using NetOffice.OfficeApi;

namespace Elvera.AddIn.UI.View.Ribbon
{
    public interface IXmlRibbonHasGetShowImage
    {
        bool GetShowImage(IRibbonControl control);
    }
}
