using NetOffice.OfficeApi;

namespace Elvera.AddIn.UI.View.Ribbon
{
    public interface IXmlRibbonCommandAction
    {
        bool? OnCommandAction(IRibbonControl control);
    }
}
