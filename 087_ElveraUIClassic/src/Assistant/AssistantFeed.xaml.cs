/*
 * Pairs a feed user control, whose constructor only loads its XAML, with a view model holding
 * state the view can bind to: header and footer elements, a loading flag, card transition
 * arguments and a gray-frame flag. Each setter stores its value through the base class's
 * SetProperty.
 */
using Elvera.UI.Common.Utils.Commands;
using System.Windows;
using System.Windows.Controls;
using Elvera.UI.Classic.RevisionPopup.Controls;

namespace Elvera.UI.Classic.Assistant
{
    /// <summary>
    /// Interaction logic for AssistantFeed.xaml
    /// </summary>
    public partial class AssistantFeed : UserControl
    {
        public AssistantFeed()
        {
            InitializeComponent();
        }
    }

    public class AssistantFeedViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts true, so a new feed counts as loading until something sets it false.
        /// </summary>
        private bool _isLoading = true;
        private TransitionArgs _cardTransitionArgs;
        private FrameworkElement _headerContent;
        private FrameworkElement _footerContent;
        /// <summary>
        /// Defaults to false, so the gray frame stays off unless set.
        /// </summary>
        private bool _isGrayAssistantFrame;

        public FrameworkElement HeaderContent
        {
            get => _headerContent;
            set => SetProperty(ref _headerContent, value);
        }

        public FrameworkElement FooterContent
        {
            get => _footerContent;
            set => SetProperty(ref _footerContent, value);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        public TransitionArgs CardTransition
        {
            get => _cardTransitionArgs;
            set => SetProperty(ref _cardTransitionArgs, value);
        }

        public bool IsGrayAssistantFrame
        {
            get => _isGrayAssistantFrame;
            set => SetProperty(ref _isGrayAssistantFrame, value);
        }
    }
}
