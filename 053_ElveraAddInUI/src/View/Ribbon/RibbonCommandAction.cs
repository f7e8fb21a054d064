/*
 * Handler for a ribbon command that can set cancelDefault by reference.
 */
using NetOffice.OfficeApi;

namespace Elvera.AddIn.UI.View.Ribbon
{
    public delegate void RibbonCommandAction(IRibbonControl control, ref bool cancelDefault);
}
