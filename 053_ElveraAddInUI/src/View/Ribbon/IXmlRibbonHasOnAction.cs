/*
 * Lets a ribbon part handle a click action on a control.
 */
using NetOffice.OfficeApi;

namespace Elvera.AddIn.UI.View.Ribbon
{
    public interface IXmlRibbonHasOnAction
    {
        void OnAction(IRibbonControl control);
    }
}
