namespace Elvera.UI.Classic.AssistantHintCards;

/// <summary>
/// Interaction logic for TextPartiallyActualizedHintView.xaml
/// </summary>
public partial class TextPartiallyActualizedHintView
{
    public TextPartiallyActualizedHintView()
    {
        // Loads the hint card's XAML; keep it first in the constructor.
        this.InitializeComponent();
    }
}
