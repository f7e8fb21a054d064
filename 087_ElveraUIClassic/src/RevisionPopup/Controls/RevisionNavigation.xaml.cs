/*
 * Code-behind for a navigation control that loads its XAML and exposes two bool dependency
 * properties, CardActionsVisibility and CardActionsEnabled, both false by default, which a host
 * sets or binds and the control's own markup reads.
 */
using System.Windows;

namespace Elvera.UI.Classic.RevisionPopup.Controls
{
    public partial class RevisionNavigation
    {
        /// <summary>
        /// The registered name string must match the CLR wrapper name below, or XAML that refers to
        /// CardActionsVisibility won't resolve to this property.
        /// </summary>
        public static readonly DependencyProperty CardActionsVisibilityProperty = DependencyProperty
                                                                                 .Register("CardActionsVisibility", typeof(bool), typeof(RevisionNavigation),
                                                                                           new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty CardActionsEnabledProperty = DependencyProperty
                                                                              .Register("CardActionsEnabled", typeof(bool), typeof(RevisionNavigation),
                                                                                        new FrameworkPropertyMetadata(false));

        public RevisionNavigation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// WPF bindings and styles call GetValue and SetValue directly and skip this wrapper, so
        /// logic added to these accessors would not run for them.
        /// </summary>
        public bool CardActionsVisibility
        {
            get => (bool)GetValue(CardActionsVisibilityProperty);
            set => SetValue(CardActionsVisibilityProperty, value);
        }

        public bool CardActionsEnabled
        {
            get => (bool)GetValue(CardActionsEnabledProperty);
            set => SetValue(CardActionsEnabledProperty, value);
        }
    }
}
