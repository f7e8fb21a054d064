/*
 * Drives a tour window whose pages sit one viewport high in a ScrollViewer, and keeps
 * SelectedIndex and the scroll position in step both ways. Changing SelectedIndex, directly or
 * through Previous and Next, animates the viewer to index times ViewportHeight. User scrolling
 * turns the offset back into an index. The isScrolling and IsChangingIndex flags stop each
 * direction from feeding the other, and InitScrollViewer must be called before any scrolling takes
 * effect. Word or Outlook texts are chosen once, from the host type, in the constructor.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Concurrency;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.View;
using Elvera.Logging;
using Ninject;
using ReactiveUI;
using Elvera.AddIn.UI.Properties;
using Elvera.AddIn.UI.View.Helpers;
using Elvera.AddIn.UI.View.Controls;

namespace Elvera.AddIn.UI.ViewModel
{
    using Resources = Elvera.AddIn.UI.Properties.Resources;

    public class ElveraTourViewModel : ReactiveObject, IElveraTourViewModel
    {
        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<ElveraTourViewModel>();

        /// <summary>
        /// Carries each new scroll animation to the constructor's pipeline, which starts it and
        /// tracks when it finishes.
        /// </summary>
        private readonly Subject<Storyboard> storyboardObservable = new Subject<Storyboard>();
        /// <summary>
        /// Set only while a scroll-derived index is written to SelectedIndex, so that write does
        /// not start an animation back.
        /// </summary>
        private bool isScrolling = false;
        private int selectedIndex = 0;
        private bool isChangingIndex = false;

        private string tourLeftTitle;
        private string welcomeTitle;
        private string welcomeDescription;
        private bool isWord;
        private bool isFreemium = false;

        private readonly ObservableAsPropertyHelper<bool> isFinishButtonVisible;
        private readonly ObservableAsPropertyHelper<double> verticalOffset;
        private readonly ObservableAsPropertyHelper<double> viewportHeight;

        private ScrollViewer scrollViewer;

        public ElveraTourViewModel(WindowPopUpWrapper<ElveraTourWindow> elveraTourWindow, IAddInApplication addInApplication,
            [Named("dispatcherScheduler")] IScheduler dispatcherScheduler)
        {
            this.IsWord = addInApplication.HostApplication.ApplicationType == OfficeApplicationType.Word;

            // Follows the current ScrollViewer's ScrollChanged events and ignores vertical changes
            // of 0.01 or less; Switch drops the old viewer's events when another is assigned, and
            // a null viewer yields nothing.
            this.verticalOffset = this.WhenAny(x => x.ScrollViewer, x => x.GetValue())
                                      .Select(scroll => scroll == null
                                          ? Observable.Empty<double>()
                                          : Observable.FromEventPattern<ScrollChangedEventArgs>(scroll, "ScrollChanged")
                                                  .Where(x => Math.Abs(x.EventArgs.VerticalChange) > 0.01)
                                                  .Select(x => x.EventArgs.VerticalOffset))
                                      .Switch()
                                      .ToProperty(this, x => x.VerticalOffset);

            // Read once each time ScrollViewer is assigned, and 0 while there is none.
            this.viewportHeight = this.WhenAny(x => x.ScrollViewer, x => x.GetValue())
                                      .Select(scroll => scroll?.ViewportHeight ?? 0)
                                      .ToProperty(this, x => x.ViewportHeight);

            // For each storyboard, IsChangingIndex is raised and Completed is subscribed through
            // Publish and Connect before Begin, so the completion cannot be missed; Switch
            // disposes an older storyboard's connection when a newer one arrives, so only the
            // latest completion clears IsChangingIndex.
            this.storyboardObservable.Select(storyboard =>
            {
                this.IsChangingIndex = true;
                var res = Observable.FromEventPattern<EventHandler, EventArgs>(x => storyboard.Completed += x, x => storyboard.Completed -= x)
                    .Select(_ => Unit.Default)
                    .FirstAsync()
                    .Publish();
                var d = res.Connect();

                storyboard.Begin();

                return Observable.Using(() => d, _ => res);
            })
                .Switch()
                .Subscribe(x =>
                {
                    this.IsChangingIndex = false;
                });

            // Turns an index change into an animated scroll, e.g. index 2 with a 400-pixel
            // viewport scrolls to 800; the isScrolling check runs before ObserveOn, so it sees the
            // flag at the moment of the change.
            this.WhenAnyValue(x => x.SelectedIndex)
                .Where(_ => !this.isScrolling)
                .ObserveOn(dispatcherScheduler)
                .Subscribe(x =>
                {
                    ScrollToVerticalOffset(x * this.ViewportHeight);
                });

            // Maps user scrolling to a page by truncating division, e.g. offset 799 over viewport
            // 400 gives 1; it is skipped while an animation runs or before the viewport has a
            // height, and DistinctUntilChanged writes SelectedIndex only when the page changes.
            this.WhenAnyValue(x => x.VerticalOffset)
                .Where(_ => !this.IsChangingIndex && this.ViewportHeight > 0)
                .Select(x => (int)(x / ((double)this.ViewportHeight)))
                .DistinctUntilChanged()
                .Subscribe(x =>
                {
                    this.isScrolling = true;
                    this.SelectedIndex = x;
                    this.isScrolling = false;
                });

            this.Previous = ReactiveCommand.CreateFromTask(async () =>
            {
                if (this.SelectedIndex > 0)
                {
                    this.SelectedIndex -= 1;
                }

                await Task.Yield();
            }, this.WhenAny(x => x.SelectedIndex, x => x.GetValue() > 0), dispatcherScheduler);

            // Moves forward up to index itemCount - 1; with 5 pages the command is enabled for
            // indexes 0 to 3.
            this.Next = ReactiveCommand.CreateFromTask(async () =>
            {
                if (this.SelectedIndex < itemCount - 1)
                {
                    this.SelectedIndex += 1;
                }

                await Task.Yield();            
            }, this.WhenAny(x => x.SelectedIndex, x => x.GetValue() < itemCount - 1), dispatcherScheduler);

            this.OpenTourUI = ReactiveCommand.CreateFromTask(async () =>
            {
                elveraTourWindow.ShowAndActivate();
                await Task.Yield();
            }, null, dispatcherScheduler);

            // True only on the last page, index 4 with 5 pages or 3 in freemium mode.
            this.isFinishButtonVisible = this.WhenAny(x => x.SelectedIndex, x => x.GetValue() == itemCount - 1)
                                             .ToProperty(this, x => x.IsFinishButtonVisible);

            TourLeftTitle = IsWord ? Resources.NewElveraTour_Word_LeftTitle : Resources.NewElveraTour_Outlook_LeftTitle;
            WelcomeTitle = IsWord ? Resources.WelcomeWindow_Word_Title : Resources.WelcomeWindow_Outlook_Title;
            WelcomeDescription = IsWord ? Resources.WelcomeWindow_Word_Description : Resources.WelcomeWindow_Outlook_Description;
        }

        public void InitScrollViewer(ScrollViewer scrollViewer)
        {
            ScrollViewer = scrollViewer;
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set { this.RaiseAndSetIfChanged(ref selectedIndex, value); }
        }

        public bool IsChangingIndex
        {
            get { return isChangingIndex; }
            set { this.RaiseAndSetIfChanged(ref isChangingIndex, value); }
        }

        // Title at the left side of full Tour window
        public string TourLeftTitle
        {
            get => this.tourLeftTitle;
            private set => this.RaiseAndSetIfChanged(ref this.tourLeftTitle, value);
        }

        public string WelcomeTitle
        {
            get => this.welcomeTitle;
            private set => this.RaiseAndSetIfChanged(ref this.welcomeTitle, value);
        }

        public string WelcomeDescription
        {
            get => this.welcomeDescription;
            private set => this.RaiseAndSetIfChanged(ref this.welcomeDescription, value);
        }

        public bool IsWord
        {
            get => this.isWord;
            private set => this.RaiseAndSetIfChanged(ref this.isWord, value);
        }

        /// <summary>
        /// Number of tour pages: 5, or 4 when IsFreemium is set.
        /// </summary>
        public int itemCount { get; private set; } = 5;

        public bool IsFreemium
        {
            get => this.isFreemium;
            set
            {
                // itemCount changes before the notification, so observers of IsFreemium already
                // see the new count.
                this.itemCount = value ? 4 : 5;
                this.RaiseAndSetIfChanged(ref this.isFreemium, value);
            }
        }

        public ReactiveCommand Previous { get; }

        public ReactiveCommand Next { get; }

        public bool IsFinishButtonVisible => this.isFinishButtonVisible.Value;

        public double VerticalOffset => this.verticalOffset.Value;

        public double ViewportHeight => this.viewportHeight.Value;

        public ReactiveCommand OpenTourUI { get; }

        private ScrollViewer ScrollViewer
        {
            get { return scrollViewer; }
            set { this.RaiseAndSetIfChanged(ref scrollViewer, value); }
        }

        /// <summary>
        /// Builds a one-second ease-in-out animation from the current offset to the target and
        /// passes it to storyboardObservable rather than starting it, so the pipeline can flag the
        /// index change as running; does nothing before InitScrollViewer.
        /// </summary>
        private void ScrollToVerticalOffset(double offset)
        {
            if (this.scrollViewer == null)
            {
                return;
            }

            var verticalAnimation = new DoubleAnimation
            {
                From = this.scrollViewer.VerticalOffset,
                To = offset,
                Duration = new Duration(TimeSpan.FromMilliseconds(1000)),
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseInOut },
            };

            var ourStoryboard = new Storyboard();
            ourStoryboard.Children.Add(verticalAnimation);
            Storyboard.SetTarget(verticalAnimation, this.scrollViewer);
            // ScrollViewer.VerticalOffset is read-only in WPF, so the animation targets the
            // ScrollViewerUtilities property instead.
            Storyboard.SetTargetProperty(verticalAnimation, new PropertyPath(ScrollViewerUtilities.VerticalOffsetProperty));
            this.storyboardObservable.OnNext(ourStoryboard);
        }
    }
}
