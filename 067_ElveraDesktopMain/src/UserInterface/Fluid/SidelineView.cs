/*
 * WPF control for a single vertical bar, exposing highlight, discreet, color and width as
 * dependency properties for its XAML. CornerRadius is a plain property, so the control implements
 * INotifyPropertyChanged and raises that event itself whenever the width callback recomputes the
 * radius. It also answers every hit test, and it exposes its size and screen mapping through
 * IHighlightBoxView.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Elvera.UI.Common.Utils.Commands;
using Elvera.UI.Classic.Common.Formatting;
using System.Linq.Expressions;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Editor;
using System.ComponentModel;
using VBarsConfiguration = Elvera.Desktop.Main.Controllers.Cheetah.VBarsConfiguration;
using static LanguageExt.Prelude;
using Elvera.UI.Common.Views;

namespace Elvera.Desktop.Main.UserInterface.Fluid
{
    public partial class SidelineView : UserControl, INotifyPropertyChanged, IHighlightBoxView
    {
        public SidelineView()
        {
            InitializeComponent();
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        public bool IsHighlighted
        {
            get { return (bool)GetValue(IsHighlightedProperty); }
            set { SetValue(IsHighlightedProperty, value); }
        }

        public bool IsDiscreet
        {
            get { return (bool)GetValue(IsDiscreetProperty); }
            set { SetValue(IsDiscreetProperty, value); }
        }

        public Brush VBarColor
        {
            get { return (Brush)GetValue(VBarColorProperty); }
            set { SetValue(VBarColorProperty, value); }
        }

        public double VBarWidth
        {
            get { return (double)GetValue(VBarWidthProperty); }
            set { SetValue(VBarWidthProperty, value); }
        }

        /// <summary>
        /// Half the bar width, so both ends of the bar are fully round. It keeps its default value
        /// until VBarWidth first changes.
        /// </summary>
        public CornerRadius CornerRadius { get; private set; }

        private static void OnVBarWidthChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj is SidelineView sidelineView)
            {
                // Example: a width of 4 gives a radius of 2 on every corner.
                sidelineView.CornerRadius = new CornerRadius(sidelineView.VBarWidth / 2.0);
                sidelineView.PropertyChanged?.Invoke(sidelineView, new PropertyChangedEventArgs(nameof(sidelineView.CornerRadius)));
            }
        }

        /// <summary>
        /// Reports a hit for every point tested instead of checking rendered content, so
        /// transparent parts of the bar still receive mouse input.
        /// </summary>
        protected override HitTestResult? HitTestCore(PointHitTestParameters hitTestParameters)
        {
            return new PointHitTestResult(this, hitTestParameters.HitPoint);
        }

        public static readonly DependencyProperty IsHighlightedProperty =
            DependencyProperty.Register("IsHighlighted", typeof(bool), typeof(SidelineView), new PropertyMetadata(false));

        public static readonly DependencyProperty IsDiscreetProperty =
            DependencyProperty.Register("IsDiscreet", typeof(bool), typeof(SidelineView), new PropertyMetadata(false));

        public static readonly DependencyProperty VBarColorProperty =
            DependencyProperty.Register("VBarColor", typeof(Brush), typeof(SidelineView), new PropertyMetadata());

        /// <summary>
        /// No default value is given, so the width starts at 0 and the callback runs only when a
        /// different value is set.
        /// </summary>
        public static readonly DependencyProperty VBarWidthProperty =
            DependencyProperty.Register("VBarWidth", typeof(double), typeof(SidelineView), new PropertyMetadata(OnVBarWidthChanged));

        /// <summary>
        /// These explicit IHighlightBoxView members forward to the element's own layout size and
        /// PointToScreen.
        /// </summary>
        double IHighlightBoxView.ActualHeight => ActualHeight;
        double IHighlightBoxView.ActualWidth => ActualWidth;
        Point IHighlightBoxView.PointToScreen(Point point) => PointToScreen(point);
    }
}
