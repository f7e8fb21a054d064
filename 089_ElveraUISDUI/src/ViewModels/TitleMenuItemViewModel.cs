namespace Elvera.UI.SDUI.ViewModels
{
    /// <summary>
    /// A heading of a drop-down menu; it runs nothing.
    /// </summary>
    public class TitleMenuItemViewModel
    {
        public TitleMenuItemViewModel(string title)
        {
            Title = title;
        }

        public string Title { get; }
    }
}
