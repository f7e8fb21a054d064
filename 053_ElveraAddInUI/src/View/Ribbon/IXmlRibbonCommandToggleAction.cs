using NetOffice.OfficeApi;

namespace Elvera.AddIn.UI.View.Ribbon
{
    public interface IXmlRibbonCommandToggleAction
    {
        bool? OnCommandToggleAction(IRibbonControl control, bool newState);
    }
}
