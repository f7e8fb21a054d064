using System.Windows;
using System.Windows.Media;
using static System.Windows.Application;

namespace Elvera.Desktop.Main.UserInterface.Fluid.AttachedProperties;

/// <summary>
///     Attached properties for touch typist features
/// </summary>
public static class TouchTypistAttachedProperties
{
    /// <summary>
    ///     Indicates if the revert is old
    /// </summary>
    public static readonly DependencyProperty IsOldRevertProperty =
        DependencyProperty.RegisterAttached(
            "IsOldRevert",
            typeof(bool?),
            typeof(TouchTypistAttachedProperties),
            new PropertyMetadata(
                null,
                OnIsOldRevertChanged
            )
        );

    public static void SetIsOldRevert(DependencyObject element, bool value)
        => element.SetValue(IsOldRevertProperty, value);

    /// <summary>
    /// Throws if read before a value is set, since the registered default is null and cannot unbox
    /// to bool.
    /// </summary>
    public static bool GetIsOldRevert(DependencyObject element)
        => (bool)element.GetValue(IsOldRevertProperty);

    /// <summary>
    ///     Updates the backgroud color if the revert is old.
    /// </summary>
    /// <param name="d">The dependancy property object.</param>
    /// <param name="e">property changed event arguments.</param>
    private static void OnIsOldRevertChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Attached to any other element type the property is stored but has no visual effect.
        if (d is HighlightBoxView)
        {
            var highlightBoxView = (HighlightBoxView)d;

            // The default value is null, so clearing the value back to null leaves the current
            // backgrounds untouched.
            if (e.NewValue is bool isOldRevert)
            {
                if (isOldRevert == true)
                {
                    // Both states share one brush so hovering a highlight box never changes its
                    // look.
                    var transparentBrush = Current.FindResource("AlmostTransparentBrush") as SolidColorBrush;
                    highlightBoxView.NormalBackground = transparentBrush;
                    highlightBoxView.HighlightedBackground = transparentBrush;
                }
                else
                {
                    // Figma design this is a special case, this transparent background with 40% opacity.
                    var opacityBackground = new SolidColorBrush((Current.FindResource("Green30Brush") as SolidColorBrush)!.Color)
                        { Opacity = 0.4 };
                    highlightBoxView.NormalBackground = opacityBackground;
                    highlightBoxView.HighlightedBackground = opacityBackground;
                }
            }
        }
    }
}
