/*
 * A WPF user control that shows a supplied element as clickable text and holds the action
 * arguments for a click on it. The constructor loads the XAML, puts the element into the Text
 * dependency property, and builds the action arguments once from the clickable text's id and click
 * actions.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Elvera.SDUI.Core;
using LanguageExt;

namespace Elvera.UI.SDUI.Controls
{
    /// <summary>
    /// Interaction logic for ContentClickableTextControl.xaml
    /// </summary>
    public partial class ContentClickableTextControl : UserControl
    {
        public ContentClickableTextControl(ContentClickableText clickableText, FrameworkElement textElement)
        {
            InitializeComponent();
            Text = textElement;

            // ActionsArgs has only a getter, so these arguments are fixed once the control is
            // built. The button slot is None because the source is text, not a
            // ContentButtonControl.
            ActionsArgs = new SDUIActionArgs(clickableText.Id.Value, clickableText.OnClickActions.Value, Option<ContentButtonControl>.None);
        }

        public SDUIActionArgs ActionsArgs { get; }

        /// <summary>
        /// Identifies the <see cref="Text"/> dependency property.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Dependency properties are not validated.")]
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(nameof(Text), typeof(FrameworkElement), typeof(ContentClickableTextControl));
        /// <summary>
        /// Clickable text element shown by the control
        /// </summary>
        public FrameworkElement Text
        {
            // The cast holds because the property was registered with type FrameworkElement, and
            // WPF rejects values of any other type.
            get => (FrameworkElement)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }
}
