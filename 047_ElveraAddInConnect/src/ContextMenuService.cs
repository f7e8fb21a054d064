using System.Collections.Generic;
using Elvera.AddIn.Interfaces;
using NetOffice.WordApi;

namespace Elvera.AddIn.Connect
{
    /// <summary>
    /// Word's right-click menu for the add-in's own items. The items carry nothing yet
    /// (<see cref="ContextMenuItem"/> is empty), so there is nothing to add to the menu.
    /// </summary>
    public class ContextMenuService : IContextMenuService
    {
        public void PopulateContextMenu(Document document, IEnumerable<ContextMenuItem> menuItems)
        {
        }
    }
}
