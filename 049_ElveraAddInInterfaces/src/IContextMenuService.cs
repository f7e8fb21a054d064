/*
 * Fills a Word document's context menu with the given ContextMenuItem entries.
 */
namespace Elvera.AddIn.Interfaces
{
    using System.Collections.Generic;
    using NetOffice.WordApi;

    public interface IContextMenuService
    {
        void PopulateContextMenu(Document document, IEnumerable<ContextMenuItem> menuItems);
    }
}
