/*
 * Code-behind for a WPF user control whose layout is loaded from its XAML by InitializeComponent.
 */
using System.Windows.Controls;

namespace Elvera.UI.Classic.LongForm;

public partial class BannerCard : UserControl {
    public BannerCard() {
        InitializeComponent();
    }
}
