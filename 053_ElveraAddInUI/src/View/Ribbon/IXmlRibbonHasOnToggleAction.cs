/*
 * Lets a ribbon part react to a toggle control's new state.
 */
using NetOffice.OfficeApi;

namespace Elvera.AddIn.UI.View.Ribbon
{
    public interface IXmlRibbonHasOnToggleAction
    {
        void OnToggleAction(IRibbonControl control, bool newState);
    }
}
