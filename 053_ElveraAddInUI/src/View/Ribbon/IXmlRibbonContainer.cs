using System.Collections.Generic;

namespace Elvera.AddIn.UI.View.Ribbon
{
    /// <summary>
    /// A ribbon part that holds controls (ribbon, tab, group, menu, split button).
    /// </summary>
    public interface IXmlRibbonContainer
    {
        IEnumerable<IXmlRibbonControl> Children { get; }
    }
}
