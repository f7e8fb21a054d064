/*
 * Swaps the content of two stacked cards, PreviousCard and CurrentCard, each time TransitionArgs
 * is set, either instantly, as a horizontal slide, or by way of an intermediate checkmark card.
 * The property-changed callback picks a routine by AnimationType; each routine moves CurrentCard's
 * content into PreviousCard before installing content from GetNewContent. Animated routines show
 * PreviousCard while the storyboard runs and collapse it afterwards. Storyboards come from the
 * control's resources and are cloned, and their offsets are set from the control's current
 * ActualWidth.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Animation;
using Elvera.UI.Classic.Common.Utils;
using Elvera.UI.Classic.RevisionPopup.Enums;
using Elvera.UI.Classic.RevisionPopup.ViewModels;

namespace Elvera.UI.Classic.RevisionPopup.Controls
{
    public partial class TransitionControl
    {
        /// <summary>
        /// Every change of value runs OnCardPropertyChanged; setting a value WPF treats as equal to
        /// the current one raises no callback, so each transition needs its own TransitionArgs
        /// instance.
        /// </summary>
        public static readonly DependencyProperty TransitionArgsProperty = DependencyProperty
                                                                          .Register("TransitionArgs", typeof(TransitionArgs), typeof(TransitionControl),
                                                                                    new PropertyMetadata(OnCardPropertyChanged));

        public TransitionControl()
        {
            InitializeComponent();
        }

        public object TransitionArgs
        {
            get => GetValue(TransitionArgsProperty);
            set => SetValue(TransitionArgsProperty, value);
        }

        /// <summary>
        /// Values that are not TransitionArgs, including null, are ignored; an AnimationType
        /// outside the three handled cases changes no cards but still reaches the TransitionOver
        /// call.
        /// </summary>
        private static async void OnCardPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TransitionControl transitionControl &&
                e.NewValue is TransitionArgs transitionArgs)
            {
                switch (transitionArgs.AnimationType)
                {
                    case AnimationType.NoAnimation:
                        PerformNoAnimationTransition(transitionControl, transitionArgs);
                        break;
                    case AnimationType.CardSlide:
                        await PerformCardSlideTransition(transitionControl, transitionArgs);
                        break;
                    case AnimationType.CheckmarkShow:
                        await PerformShowCheckmarkTransition(transitionControl, transitionArgs);
                        break;
                }

                // Runs only after the awaited transition has finished, so callers learn when the
                // cards have settled; for NoAnimation it runs right away.
                transitionArgs.TransitionOver?.Invoke();
            }
        }

        private static async Task PerformShowCheckmarkTransition(TransitionControl transitionControl, TransitionArgs transitionArgs)
        {
            transitionControl.PreviousCard.Visibility = Visibility.Visible;
            transitionControl.PreviousCard.Content = transitionControl.CurrentCard.Content;
            // The outgoing content now sits in PreviousCard and a checkmark card becomes current,
            // so the ToCheckmark storyboard animates between the two.
            transitionControl.CurrentCard.Content = new CheckmarkViewModel(transitionArgs.CheckmarkText);
            await ((transitionControl.Resources["ToCheckmark"] as Storyboard)?.Clone()).BeginAsync(transitionControl);
            // Keeps the checkmark on screen for CheckmarkDelayMilliseconds before the next content
            // is requested.
            await Task.Delay(transitionArgs.CheckmarkDelayMilliseconds);
            transitionControl.PreviousCard.Content = transitionControl.CurrentCard.Content;
            // GetNewContent is called only now, after the delay; if it is null, CurrentCard is
            // left empty.
            transitionControl.CurrentCard.Content = transitionArgs.GetNewContent?.Invoke();
            await PrepareFromCheckmarkStoryboard(transitionControl).BeginAsync(transitionControl);
            transitionControl.PreviousCard.Visibility = Visibility.Collapsed;
        }

        private static async Task PerformCardSlideTransition(TransitionControl transitionControl, TransitionArgs transitionArgs)
        {
            transitionControl.PreviousCard.Content = transitionControl.CurrentCard.Content;
            transitionControl.CurrentCard.Content = transitionArgs.GetNewContent?.Invoke();
            // With either card empty there is nothing to slide between, so the content swap stands
            // but no storyboard runs and PreviousCard's visibility is left unchanged.
            if (transitionControl.PreviousCard.Content != null && transitionControl.CurrentCard.Content != null)
            {
                transitionControl.PreviousCard.Visibility = Visibility.Visible;
                await PrepareSlideStoryboard(transitionControl, transitionArgs.SlideDirection).BeginAsync(transitionControl);
                transitionControl.PreviousCard.Visibility = Visibility.Collapsed;
            }
        }

        private static void PerformNoAnimationTransition(TransitionControl transitionControl, TransitionArgs transitionArgs)
        {
            var newContent = transitionArgs.GetNewContent?.Invoke();
            // Reference comparison: handing back the instance already shown leaves both cards
            // untouched, so PreviousCard keeps its earlier content.
            if (newContent != transitionControl.CurrentCard.Content)
            {
                transitionControl.PreviousCard.Content = transitionControl.CurrentCard.Content;
                transitionControl.CurrentCard.Content = newContent;
            }
        }

        /// <summary>
        /// Returns null when the SlideAnimationBase resource is missing or its first two children
        /// are not DoubleAnimations.
        /// </summary>
        private static Storyboard PrepareSlideStoryboard(TransitionControl tc, SlideDirection slideDirection)
        {
            Storyboard storyboard = tc.Resources["SlideAnimationBase"] as Storyboard;
            // Cloned so From and To can be set per call without altering the resource reused by
            // later transitions.
            storyboard = storyboard?.Clone();
            if (storyboard != null &&
                storyboard.Children[1] is DoubleAnimation animation1 &&
                storyboard.Children[0] is DoubleAnimation animation0)
            {
                // Example with ActualWidth 400: Forward moves child 1 from 0 to -400 and child 0
                // from 400 to 0, a leftward motion; otherwise child 1 goes from 0 to 400 and child
                // 0 from -400 to 0.
                if (slideDirection == SlideDirection.Forward)
                {
                    animation1.From = 0;
                    animation1.To = -1 * tc.ActualWidth;
                    animation0.From = tc.ActualWidth;
                    animation0.To = 0;
                }
                else
                {
                    animation1.From = 0;
                    animation1.To = tc.ActualWidth;
                    animation0.From = -1 * tc.ActualWidth;
                    animation0.To = 0;
                }

                return storyboard;
            }

            return null;
        }

        /// <summary>
        /// Sets child 0 to move from ActualWidth to 0, entering from the right, on a clone of
        /// FromCheckmark; returns null when that resource is missing or its first child is not a
        /// DoubleAnimation.
        /// </summary>
        private static Storyboard PrepareFromCheckmarkStoryboard(TransitionControl tc)
        {
            Storyboard storyboard = tc.Resources["FromCheckmark"] as Storyboard;
            storyboard = storyboard?.Clone();
            if (storyboard != null && storyboard.Children[0] is DoubleAnimation animation0)
            {
                animation0.From = tc.ActualWidth;
                animation0.To = 0;

                return storyboard;
            }

            return null;
        }
    }
}
