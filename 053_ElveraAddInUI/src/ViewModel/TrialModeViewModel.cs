/*
 * Drives the trial-mode sidebar from the add-in application's observables. The user profile stream
 * becomes CurrentUserProfile, and that value decides whether the see-free-report button shows. A
 * second stream combines the spellchecking API, the profile and the ribbon's checking flag. For
 * eligible free users it relays the child instance's free-report results, and for anyone else a
 * single null. On the dispatcher scheduler it writes the issue count, score, button text and
 * visibility flags. Commands open the upgrade page in a browser or show the tour window, and
 * Dispose releases the tracked helpers, the upgrade command and the report subscription together.
 */
namespace Elvera.AddIn.UI.ViewModel
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Reactive;
    using System.Reactive.Concurrency;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Threading.Tasks;

    using Elvera.AddIn.Interfaces;
    using Elvera.AddIn.UI.View;
    using Elvera.AddIn.UI.View.Helpers;
    using Elvera.Api.Data;
    using Elvera.Api.Interfaces;
    using Elvera.Logging;

    using global::ReactiveUI;

    using Microsoft.FSharp.Core;

    using Resources = Elvera.AddIn.UI.Properties.Resources;
    using Unit = System.Reactive.Unit;

    public class TrialModeViewModel : ReactiveObject, ITrialModeViewModel
    {
        private readonly ILoggerEx log = Logging.GetLogger<TrialModeViewModel>();

        private readonly CompositeDisposable subscriptions;

        /// <summary>
        /// Backs CurrentUserProfile with the latest value from addInApplication.UserProfile.
        /// </summary>
        private readonly ObservableAsPropertyHelper<IUserProfile> userProfile;

        /// <summary>
        /// Backs ShowSeeFreeReportButton, which is derived from CurrentUserProfile.
        /// </summary>
        private readonly ObservableAsPropertyHelper<bool> showSeeFreeReportButton;

        private string issueCountButtonContent;

        private bool showCheckReport;

        private bool freeReportCheckingInProgress;

        private int issueCount;

        private int checkScore;

        public ReactiveCommand<object, Unit> NavigateToFreeReport { get; }

        public ReactiveCommand<object, Unit> NavigateToUpgradePage { get; }

        public ReactiveCommand OpenTourUI { get; private set; }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Property used on UI layer")]
        public IUserProfile CurrentUserProfile => this.userProfile.Value;

        /// <summary>
        /// Gets a value indicating whether ShowSeeFreeReportButton.
        /// </summary>
        public bool ShowSeeFreeReportButton => this.showSeeFreeReportButton.Value;

        /// <summary>
        /// These setters raise change notifications only when the new value differs from the stored
        /// one.
        /// </summary>
        public string IssueCountButtonContent { get => this.issueCountButtonContent; set => this.RaiseAndSetIfChanged(ref this.issueCountButtonContent, value); }

        public bool ShowCheckReport { get => this.showCheckReport; set => this.RaiseAndSetIfChanged(ref this.showCheckReport, value); }

        public bool FreeReportCheckingInProgress { get => this.freeReportCheckingInProgress; set => this.RaiseAndSetIfChanged(ref this.freeReportCheckingInProgress, value); }

        public int IssueCount { get => this.issueCount; set => this.RaiseAndSetIfChanged(ref this.issueCount, value); }

        public int CheckScore { get => this.checkScore; set => this.RaiseAndSetIfChanged(ref this.checkScore, value); }

        public TrialModeViewModel(
            IPlatformService platformService,
            IAddInChildInstance addInChildInstance,
            IAddInApplication addInApplication,
            IEndpointsApiClient endpointsApi,
            IDialogService dialogService,
            IDocumentSpecificTrackingClient tracking,
            IRootViewModel rootViewModel,
            IScheduler dispatcherScheduler,
            WindowPopUpWrapper<ElveraTourWindow> elveraTourWindow)
        {
            this.userProfile = addInApplication
                .UserProfile
                .ToProperty(this, x => x.CurrentUserProfile);

            // True only when a profile with data exists and is not freemium; the initial value of
            // true holds until the first profile arrives.
            this.showSeeFreeReportButton = this.WhenAny(x => x.CurrentUserProfile, x => x.GetValue())
                .Select(x => x != null && x.UserProfileData != null && !x.UserProfileData.IsFreemium)
                .ToProperty(this, x => x.ShowSeeFreeReportButton, initialValue: true);

            // Does nothing without a profile; a null campaign parameter becomes an empty string in
            // the upgrade URL.
            this.NavigateToFreeReport = ReactiveCommand.CreateFromTask<object>(async campaign_params =>
            {
                var profile = this.CurrentUserProfile;
                if (profile != null)
                {
                    platformService.OpenUrlInBrowser(endpointsApi.GetUpgradeUrl(profile?.UserProfileData?.UserId, FSharpOption<string>.None, campaign_params?.ToString() ?? string.Empty, string.Empty));
                }

                // This is the only await, so it lets the lambda fit the task-returning command
                // signature.
                await Task.Yield();
                return;
            });
            // Records the click before opening the URL, and the command can run only while the
            // latest profile is non-null.
            this.NavigateToUpgradePage = ReactiveCommand.CreateFromTask<object>(async campaign_params =>
            {
                tracking.TrackUpgradeNowClicked("Sidebar");
                platformService.OpenUrlInBrowser(endpointsApi.GetUpgradeUrl(this.CurrentUserProfile?.UserProfileData?.UserId, FSharpOption<string>.None, campaign_params?.ToString() ?? string.Empty, string.Empty));
                await Task.Yield();
                return;
            }, addInApplication.UserProfile.Select(u => u != null));

            // Results are delivered on the dispatcher scheduler so that subscribers can touch the
            // UI.
            this.OpenTourUI = ReactiveCommand.CreateFromTask(async () =>
            {
                tracking.TrackTourWindowOpened("Sidebar");
                elveraTourWindow.ShowAndActivate(null, false);
                await Task.Yield();
                return;
            }, outputScheduler: dispatcherScheduler);

            // CombineLatest emits only after all three sources have produced a value, and then
            // again on each change. Switch drops the previous inner stream. For example, if a free
            // user upgrades, the FreeReportTextCheck results stop and a null arrives, which hides
            // the report.
            var freeReportSubscription = addInApplication.SpellcheckingApi
                .CombineLatest(addInApplication.UserProfile, rootViewModel.RibbonViewModel.WhenAny(x => x.CheckingEnabled, x => x.GetValue()), (api, upr, checkingEnabled) =>
                    checkingEnabled && api != null && upr != null && upr.UserProfileData is { IsFreeUser: true } && upr.UserProfileData is { IsFreemium: false }
                        ? addInChildInstance.FreeReportTextCheck
                        : Observable.Return<FreeReportCheckResult>(null))
                .Switch()
                .ObserveOn(dispatcherScheduler)
                .Do(checkResult =>
                {
                    // A non-null result fills in the report; null means the user is not eligible
                    // or checking is off.
                    if (checkResult != null)
                    {
                        this.IssueCount = checkResult.AlertsCount;
                        // The score is truncated, not rounded, so Some 87.6 gives 87, and a
                        // missing score gives 0.
                        this.CheckScore = FSharpOption<double>.get_IsSome(checkResult.Score) ? (int)checkResult.Score.Value : 0;
                        // The button text is built from the count just stored, so it always
                        // matches IssueCount.
                        this.IssueCountButtonContent = string.Format(Resources.TrialModeView_FreeReportButtonFormatString2, this.IssueCount);
                        this.ShowCheckReport = true;
                        this.FreeReportCheckingInProgress = false;
                    }
                    else
                    {
                        // Only the visibility flags are reset; the last count and score stay as
                        // they were.
                        this.ShowCheckReport = false;
                        this.FreeReportCheckingInProgress = false;
                    }
                })
                .Subscribe();

            // These disposables are released together when the view model is disposed.
            this.subscriptions = new CompositeDisposable
            {
                this.userProfile,
                this.showSeeFreeReportButton,
                this.NavigateToUpgradePage,
                freeReportSubscription
            };
        }

        public void Dispose()
        {
            // Disposing a CompositeDisposable a second time does nothing, so repeated calls are
            // harmless.
            this.subscriptions?.Dispose();
        }
    }
}
