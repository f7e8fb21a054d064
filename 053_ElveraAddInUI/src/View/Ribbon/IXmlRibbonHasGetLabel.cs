using NetOffice.OfficeApi;

namespace Elvera.AddIn.UI.View.Ribbon
{
    public interface IXmlRibbonHasGetLabel
    {
        string GetLabel(IRibbonControl control);
    }
}
