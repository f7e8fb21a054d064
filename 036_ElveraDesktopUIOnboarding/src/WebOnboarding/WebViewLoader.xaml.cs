/*
 * Builds the control's XAML-declared content and adds no logic of its own.
 */
using System.Windows.Controls;

namespace Elvera.Desktop.UI.Onboarding.WebOnboarding;

public partial class WebViewLoader
{
    public WebViewLoader()
    {
        InitializeComponent();
    }
}
