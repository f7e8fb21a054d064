/*
 * WPF control for a group of vertical bars, carrying highlight, new and discreet states as
 * dependency properties that start false for its XAML to style against. It takes part in
 * IHighlightBoxView by forwarding its rendered height, width and screen-point mapping to the
 * element's own members.
 */
using System.Windows;
using System.Windows.Controls;
using Elvera.UI.Common.Utils.Commands;
using Elvera.UI.Classic.Common.Formatting;
using System.Linq.Expressions;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Utils.Disposable;
using static LanguageExt.Prelude;
using Elvera.Common.Diagnostics;
using VBarsConfiguration = Elvera.Desktop.Main.Controllers.Cheetah.VBarsConfiguration;
using Elvera.UI.Common.Views;

namespace Elvera.Desktop.Main.UserInterface.Fluid
{
    public partial class SidelinesGroupView : UserControl, IHighlightBoxView
    {
        public SidelinesGroupView()
        {
            InitializeComponent();
        }

        public bool IsHighlighted
        {
            get { return (bool)GetValue(IsHighlightedProperty); }
            set { SetValue(IsHighlightedProperty, value); }
        }

        public bool IsNew
        {
            get { return (bool)GetValue(IsNewProperty); }
            set { SetValue(IsNewProperty, value); }
        }

        public bool IsDiscreet
        {
            get { return (bool)GetValue(IsDiscreetProperty); }
            set { SetValue(IsDiscreetProperty, value); }
        }

        public static readonly DependencyProperty IsHighlightedProperty =
            DependencyProperty.Register("IsHighlighted", typeof(bool), typeof(SidelinesGroupView), new PropertyMetadata(false));

        /// <summary>
        /// A state that SidelineView does not have; it defaults to false like the others.
        /// </summary>
        public static readonly DependencyProperty IsNewProperty =
            DependencyProperty.Register("IsNew", typeof(bool), typeof(SidelinesGroupView), new PropertyMetadata(false));

        public static readonly DependencyProperty IsDiscreetProperty =
            DependencyProperty.Register("IsDiscreet", typeof(bool), typeof(SidelinesGroupView), new PropertyMetadata(false));


        /// <summary>
        /// The explicit implementations keep these members off the public surface. PointToScreen
        /// throws unless the control is connected to a presentation source.
        /// </summary>
        double IHighlightBoxView.ActualHeight => ActualHeight;
        double IHighlightBoxView.ActualWidth => ActualWidth;
        Point IHighlightBoxView.PointToScreen(Point point) => PointToScreen(point);
    }
}
