/*
 * Toggle handler receiving the new value and a by-reference cancelDefault flag.
 */
using NetOffice.OfficeApi;

namespace Elvera.AddIn.UI.View.Ribbon
{
    public delegate void
        RibbonCommandToggleAction(IRibbonControl control, bool newValue, ref bool cancelDefault);
}
