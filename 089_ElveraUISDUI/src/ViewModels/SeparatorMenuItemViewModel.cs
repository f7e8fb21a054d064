namespace Elvera.UI.SDUI.ViewModels
{
    /// <summary>
    /// A separator line between groups of a drop-down menu.
    /// </summary>
    public class SeparatorMenuItemViewModel
    {
    }
}
