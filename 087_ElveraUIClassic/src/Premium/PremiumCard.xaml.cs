namespace Elvera.UI.Classic.Premium
{
    /// <summary>
    /// The expanded upgrade card of the long-form feed: the upgrade offer over its footer.
    /// </summary>
    public partial class PremiumCard
    {
        public PremiumCard()
        {
            InitializeComponent();
        }
    }
}
