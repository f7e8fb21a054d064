/*
 * Code-behind that only loads the PremiumUpgradeCard XAML and adds no behavior.
 */
namespace Elvera.UI.Classic.Premium
{
    public partial class PremiumUpgradeCard
    {
        public PremiumUpgradeCard()
        {
            InitializeComponent();
        }
    }
}
