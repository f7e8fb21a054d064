/*
 * Turns a text block into a keyboard-focusable link. It exposes a tab order through its own
 * TabIndex property and reports itself to UI Automation as a hyperlink. While it has keyboard
 * focus, it draws a rounded outline around itself. The focus handlers add and remove a single
 * adorner kept in _focusAdorner. Loaded and Unloaded attach and detach those handlers as the
 * element enters and leaves the visual tree.
 */
using Elvera.DesignSystem.Core;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Elvera.Desktop.LogsCollection.UI.Controls
{
    public partial class TextLink : TextBlock
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(
                nameof(Command),
                typeof(ICommand),
                typeof(TextLink),
                new PropertyMetadata(default(ICommand)));

        /// <summary>
        /// A text block has no TabIndex of its own, so this property forwards each change to the
        /// KeyboardNavigation.TabIndex attached property that focus navigation reads. The callback
        /// runs only on change, so the default value is not forwarded.
        /// </summary>
        public static readonly DependencyProperty TabIndexProperty =
            DependencyProperty.Register(
                nameof(TabIndex),
                typeof(int),
                typeof(TextLink),
                new FrameworkPropertyMetadata(int.MaxValue, OnTabIndexChanged));

        public TextLink()
        {
            InitializeComponent();

            GotFocus += OnGotFocus;
            LostFocus += OnLostFocus;
            Unloaded += OnUnloaded;
            Loaded += OnLoaded;
        }

        public ICommand Command
        {
            get => (ICommand) GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public int TabIndex
        {
            get => (int) GetValue(TabIndexProperty);
            set => SetValue(TabIndexProperty, value);
        }

        /// <summary>
        /// Supplies TextLinkAutomationPeer so screen readers present the element as a hyperlink
        /// rather than plain text.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new TextLinkAutomationPeer(this);
        }

        private static void OnTabIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textLink = d as TextLink;
            if (textLink != null &&
                e.NewValue is int)
            {
                var tabIndex = (int) e.NewValue;
                KeyboardNavigation.SetTabIndex(textLink, tabIndex);
            }
        }

        /// <summary>
        /// Holds the outline while the link is focused and null otherwise; both focus handlers
        /// check it, so at most one outline is attached.
        /// </summary>
        private FocusAdorner _focusAdorner;

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            var layer = AdornerLayer.GetAdornerLayer(this);
            // GetAdornerLayer returns null when no adorner layer exists above this element, for
            // instance before it is in a visual tree; no outline is drawn then.
            if (layer == null || _focusAdorner != null)
            {
                return;
            }

            _focusAdorner = new FocusAdorner(this);
            layer.Add(_focusAdorner);
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            var layer = AdornerLayer.GetAdornerLayer(this);
            if (layer == null ||  _focusAdorner == null)
            {
                return;
            }

            layer.Remove(_focusAdorner);
            _focusAdorner = null;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps each handler attached once. The constructor has already
            // subscribed, and a later reload must restore what OnUnloaded removed.
            GotFocus -= OnGotFocus;
            GotFocus += OnGotFocus;
            LostFocus -= OnLostFocus;
            LostFocus += OnLostFocus;
            Unloaded -= OnUnloaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Also detaches itself, which is why OnLoaded resubscribes to Unloaded.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            GotFocus -= OnGotFocus;
            LostFocus -= OnLostFocus;
            Unloaded -= OnUnloaded;
        }

        private class FocusAdorner : Adorner
        {
            private const double CornerOffset = 4;
            private const double CornerRadius = 4;

            public FocusAdorner(UIElement adornedElement) : base(adornedElement)
            {
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                // Starts 4 units above and to the left of the element. Example: a 100 by 20
                // element gives a rectangle at (-4, -4) sized 108 by 26, stroked 2 units wide with
                // the brand brush and no fill.
                var rect = new Rect(new Point(-CornerOffset, -CornerOffset), new Size(AdornedElement.RenderSize.Width + CornerOffset * 2,  AdornedElement.RenderSize.Height + (CornerOffset + 2)));
                var pen = new Pen(SemanticBrushes.ColorBackgroundBrandDefault, 2);
                drawingContext.DrawRoundedRectangle(null, pen, rect, CornerRadius, CornerRadius);
            }
        }
    }
}
