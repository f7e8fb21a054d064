/*
 * Multi-panel order window that fades between four panels and closes itself once an order result
 * arrives. A view model supplied through SetProofitViewModel becomes the data context, loads its
 * data and gets two Rx subscriptions. The first subscription waits for any order placement in
 * progress to finish, then closes this window and shows the ready-status window with the result.
 * The second switches to the details panel when a turnaround option is chosen. Button handlers
 * record a tracking event and usually switch panels. Closing is refused while an order is being
 * placed.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.View.Helpers;
using Elvera.AddIn.UI.ViewModel;
using Elvera.Batteries;
using Ninject;
using ReactiveUI;

namespace Elvera.AddIn.UI.View.ViewsNew
{
    /// <summary>
    /// Interaction logic for ProofitMainWindow.xaml
    /// </summary>
    public partial class ProofitMainWindow
    {
        /// <summary>
        /// Wrapper for the status window that receives the place-order result after this window
        /// closes.
        /// </summary>
        private readonly WindowPopUpWrapper<ProofitReadyStatusWindow> ProofitReadyStatusWindow;
        private readonly IScheduler dispatcherScheduler;
        /// <summary>
        /// Subscriptions for the current view model, replaced on each SetProofitViewModel call and
        /// disposed on close.
        /// </summary>
        private CompositeDisposable subscriptions;
        /// <summary>
        /// Callback from SetProofitViewModel, run once the window has actually closed.
        /// </summary>
        private Action onCloseAction;
        /// <summary>
        /// Panel currently shown or fading in; SwitchVisibleUiElement compares against it to skip
        /// no-op switches.
        /// </summary>
        private UIElement lastVisibleUIElement;

        public ProofitMainWindow(WindowPopUpWrapper<ProofitReadyStatusWindow> proofitReadyStatusWindow,
            [Named("dispatcherScheduler")]
            IScheduler dispatcherScheduler)
        {
            InitializeComponent();

            ProofitReadyStatusWindow = proofitReadyStatusWindow;
            this.dispatcherScheduler = dispatcherScheduler;

            Closing += ProofitMainWindow_Closing;
            // Intro starts fully visible and the rest collapsed, so the initial
            // lastVisibleUIElement matches what is on screen.
            Intro.Visibility = Visibility.Visible;
            Intro.Opacity = 1;
            HowItWorks.Visibility = Visibility.Collapsed;
            EditingOptions.Visibility = Visibility.Collapsed;
            ProvideDetails.Visibility = Visibility.Collapsed;

            lastVisibleUIElement = Intro;
        }

        public void SetProofitViewModel(IProofitViewModel proofitViewModel, Action onCloseAction)
        {
            // Dropping the old subscriptions first stops a previous view model from still closing
            // this window or switching panels.
            subscriptions?.Dispose();
            DataContext = proofitViewModel;
            proofitViewModel.LoadData();

            subscriptions = SubscribeToVM(proofitViewModel);
            this.onCloseAction = onCloseAction;
        }

        private CompositeDisposable SubscribeToVM(IProofitViewModel proofitViewModel)
        {
            // PlaceOrder results pass straight through unless placement is still in progress. In
            // that case they wait for the first false IsPlaceOrderInProgress, so the Closing
            // handler will not cancel the Close below. Switch discards a pending wait when a newer
            // result arrives.
            return new CompositeDisposable(
                proofitViewModel
                    .PlaceOrder
                    .Where(x => x != null)
                    .ObserveOn(dispatcherScheduler)
                    .Select(x =>
                        !proofitViewModel.IsPlaceOrderInProgress
                            ? Observable.Return(x) :
                            proofitViewModel
                                .WhenAny(v => v.IsPlaceOrderInProgress, v => v.GetValue())
                                .FirstAsync(y => !y)
                                .Select(_ => x))
                    .Switch()
                    .ObserveOn(dispatcherScheduler)
                    .Subscribe(
                        placeOrderRes =>
                        {
                            // Close runs the Closing handler, which disposes these subscriptions
                            // and invokes onCloseAction before the status window opens.
                            Close();

                            ProofitReadyStatusWindow.ShowAndActivate(x =>
                            {
                                x.SetPlaceOrderResult(placeOrderRes);
                            }, false);
                        }),
                proofitViewModel
                    .WhenAny(x => x.SelectedTurnaroundOption, x => x.GetValue())
                    .ObserveOn(dispatcherScheduler)
                    .Where(Obj.IsNotNull)
                    .Subscribe(executing =>
                    {
                        // Any non-null turnaround selection, including one already present when
                        // subscribing, brings up the details panel.
                        SwitchVisibleUiElement(ProvideDetails);
                    })
            );
        }

        private void ProofitMainWindow_Closing(object sender, CancelEventArgs e)
        {
            // Cancelling keeps the window open until placement finishes; no tracking, disposal or
            // close callback happens in that case.
            if (DataContext is IProofitViewModel vm && vm.IsPlaceOrderInProgress)
            {
                e.Cancel = true;
                return;
            }

            ((ProofitViewModel)DataContext).Tracking.TrackProofitCloseButtonClick();

            // Disposed here rather than in the constructor path so a reused window gets fresh
            // subscriptions from the next SetProofitViewModel.
            subscriptions?.Dispose();
            onCloseAction?.Invoke();
        }

        private void BackButton_OnClick(object sender, RoutedEventArgs e)
        {
            ((ProofitViewModel)DataContext).Tracking.TrackProofitBackButtonClick();
            SwitchVisibleUiElement(Intro);
        }

        private void FormattingHing_MouseEnter(object sender, RoutedEventArgs args)
        {
            ((ProofitViewModel)DataContext).Tracking.TrackProofitFormattingMayChangeHintShow();
        }

        private void LearnHowWorksButton_OnClick(object sender, RoutedEventArgs e)
        {
            ((ProofitViewModel)DataContext).Tracking.TrackProofitHowItWorksButtonClick();
            SwitchVisibleUiElement(HowItWorks);
        }

        private void HelpMeChooseButton_OnClick(object sender, RoutedEventArgs e)
        {
            ((ProofitViewModel)DataContext).Tracking.TrackProofitHelpMeChooseButtonClick();
            SwitchVisibleUiElement(EditingOptions);
        }

        private void CorrectnessClarity_OnClick(object sender, RoutedEventArgs args)
        {
            ((ProofitViewModel)DataContext).Tracking.TrackProofitCorrectnessClaritySelectButtonClick();
        }

        private void Correctness_OnClick(object sender, RoutedEventArgs args)
        {
            ((ProofitViewModel)DataContext).Tracking.TrackProofitCorrectnessSelectButtonClick();
        }

        private void EditingOptionsButton_OnClick(object sender, RoutedEventArgs e)
        {
            ((ProofitViewModel)DataContext).Tracking.TrackProofitEditingOptionsButtonClick();
            SwitchVisibleUiElement(EditingOptions);
        }

        private void ProvideDetailsButton_OnClick(object sender, RoutedEventArgs e)
        {
            ((ProofitViewModel)DataContext).Tracking.TrackProofitProvideDetailsButtonClick();
            SwitchVisibleUiElement(ProvideDetails);
        }


        /// <summary>
        /// Cross-fades panels over 0.2 s with one storyboard. For Intro to HowItWorks, Intro goes
        /// from opacity 1 to 0 and is collapsed at 0.2 s. HowItWorks becomes visible at 0 s and
        /// goes from opacity 0 to 1.
        /// </summary>
        private void SwitchVisibleUiElement(UIElement fadeInElement)
        {
            // Re-requesting the shown panel would otherwise fade it out and in against itself.
            if (fadeInElement == lastVisibleUIElement)
            {
                return;
            }

            var fadeOutElement = lastVisibleUIElement;
            // Updated before the animation runs, so a switch requested mid-fade uses the new panel
            // as the one to fade out.
            lastVisibleUIElement = fadeInElement;

            var duration = TimeSpan.FromSeconds(0.2);

            var storyboard = new Storyboard();

            var disappearAnimation = new DoubleAnimation
            {
                From = 1,
                To = 0,
                Duration = duration
            };
            Storyboard.SetTarget(disappearAnimation, fadeOutElement);
            Storyboard.SetTargetProperty(disappearAnimation, new PropertyPath("Opacity"));

            // Collapse is keyed at the end of the fade so the outgoing panel stays in layout while
            // it fades.
            var collapsedAnimation = new ObjectAnimationUsingKeyFrames();
            collapsedAnimation.KeyFrames.Add(new DiscreteObjectKeyFrame(
                Visibility.Collapsed,
                KeyTime.FromTimeSpan(duration)));
            Storyboard.SetTarget(collapsedAnimation, fadeOutElement);
            Storyboard.SetTargetProperty(collapsedAnimation, new PropertyPath("Visibility"));

            var appearAnimation = new DoubleAnimation
            {
                From = 0,
                To = 1,
                Duration = duration
            };
            Storyboard.SetTarget(appearAnimation, fadeInElement);
            Storyboard.SetTargetProperty(appearAnimation, new PropertyPath("Opacity"));

            // Visibility is set at time zero so the incoming panel is shown before its opacity
            // rises.
            var visibleAnimation = new ObjectAnimationUsingKeyFrames();
            visibleAnimation.KeyFrames.Add(new DiscreteObjectKeyFrame(
                Visibility.Visible,
                KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            Storyboard.SetTarget(visibleAnimation, fadeInElement);
            Storyboard.SetTargetProperty(visibleAnimation, new PropertyPath("Visibility"));

            storyboard.Children.Add(disappearAnimation);
            storyboard.Children.Add(collapsedAnimation);
            storyboard.Children.Add(appearAnimation);
            storyboard.Children.Add(visibleAnimation);

            storyboard.Begin();
        }
    }
}
