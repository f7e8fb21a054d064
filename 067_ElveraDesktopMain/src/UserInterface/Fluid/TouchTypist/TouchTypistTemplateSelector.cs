using System.Windows;
using System.Windows.Controls;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;

namespace Elvera.Desktop.Main.UserInterface.Fluid.TouchTypist;

/// <summary>
///     Selects template based on whether Touch Typist Prominent Red is enabled in Peek card
/// </summary>
public class TouchTypistTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// Set from XAML; initialized with default! so it stays null if the resource omits it.
    /// </summary>
    public DataTemplate DefaultTemplate { get; set; } = default!;

    public DataTemplate ProminentRedTemplate { get; set; } = default!;

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        // Any item other than a TouchTypistHintViewModel, including null, falls through to
        // DefaultTemplate.
        if (item is TouchTypistHintViewModel viewModel)
        {
            return viewModel.IsTouchTypistProminentRedEnabledPeek
                ? ProminentRedTemplate
                : DefaultTemplate;
        }

        return DefaultTemplate;
    }
}
