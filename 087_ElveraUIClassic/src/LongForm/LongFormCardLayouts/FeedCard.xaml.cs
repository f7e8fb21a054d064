namespace Elvera.UI.Classic.LongForm.LongFormCardLayouts
{
    /// <summary>
    /// A card of the long-form feed: its title, and its content while it is expanded.
    /// </summary>
    public partial class FeedCard
    {
        public FeedCard()
        {
            InitializeComponent();
        }
    }
}
