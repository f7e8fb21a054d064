/*
 * Runs a freemium upsell sidebar for one document. A local click or a non-null undo callback opens
 * it. A user close or hide request sets it to Hidden, and a document processor change or disabled
 * spellchecking sets it to Collapsed. While it is visible, it keeps a summary of grouped lens
 * alerts for the upgrade link. Visibility is the shared state: the alert pipeline subscribes only
 * while it is Visible, and any move away from Visible pushes null into ShowAdvancedWithUndoButton,
 * which clears the pending undo callback. The upgrade command reads the current profile and
 * LensAlertsParam when it runs.
 */
namespace Elvera.AddIn.UI.ViewModel {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive;
    using System.Reactive.Concurrency;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using System.Threading.Tasks;

    using Elvera.AddIn.Interfaces;
    using Elvera.AddIn.UI.Properties;
    using Elvera.AddIn.Utils;
    using Elvera.Api.Interfaces;

    using Microsoft.FSharp.Core;

    using ReactiveUI;

    using Tracking;

    using Unit = System.Reactive.Unit;
    using Visibility = System.Windows.Visibility;

    public class FreemiumSideEffectViewModel : ReactiveObject,
                                               IFreemiumSideEffectViewModel
    {
        private readonly IDocumentSpecificTrackingClient tracking;
        private readonly CompositeDisposable compositeDisposable;

        /// <summary>
        /// A non-null callback pushed here opens the panel in Advanced mode and becomes UndoAction.
        /// A null only clears UndoAction, because the open stream filters nulls out.
        /// </summary>
        public Subject<Func<Task>> ShowAdvancedWithUndoButton { get; } = new Subject<Func<Task>>();

        /// <summary>
        /// Holds the latest value pushed to ShowAdvancedWithUndoButton, starting at null.
        /// </summary>
        private readonly ObservableAsPropertyHelper<Func<Task>> undoObject;
            
        private int advancedIssuesCount;
        private List<AdvancedIssuesGroup> advancedIssuesGroups;

        private readonly ObservableAsPropertyHelper<IUserProfile> userProfile;

        /// <summary>
        /// Stays None until an open event sets it; the alert pipeline may then switch it between
        /// Advanced and NoAdvanced.
        /// </summary>
        private FreemiumPopUpWindowType freemiumWindowType = FreemiumPopUpWindowType.None;
        private Visibility visibility = Visibility.Collapsed;
        private bool hasClosed;

        public FreemiumSideEffectViewModel(
            IDocumentSpecificTrackingClient tracking,
            IAddInApplication addInApplication,
            IAddInChildInstance addInChildInstance,
            IPlatformService platformService,
            IEndpointsApiClient endpointsApi,
            IScheduler dispatcherScheduler,
            IObservable<FreemiumPopUpWindowType> localFreemiumClickedObservable,
            IObservable<Unit> hideFreemiumClickedObservable)
        {
            // Nulls are dropped so that the null pushed on every hide cannot reopen the panel.
            var freemiumFromBadge = ShowAdvancedWithUndoButton
                .Where(x => x != null)
                .Select(_ => FreemiumPopUpWindowType.Advanced);

            // Both the show handler and the alert pipeline below subscribe to this merged stream
            // separately.
            var freemiumHalfEntryLocalObservable = localFreemiumClickedObservable
                .Merge(freemiumFromBadge);

            this.tracking = tracking;

            this.Visibility = Visibility.Collapsed;
            // Stays null until the application's profile stream emits, which also keeps
            // NavigateToUpgradePage disabled until then.
            this.userProfile = addInApplication.UserProfile.ToProperty(this, x => x.CurrentUserProfile, initialValue: null);

            // The command parameter is turned into the campaign string with ToString, and becomes
            // empty when null. Execution is allowed only while a profile is present.
            this.NavigateToUpgradePage = ReactiveCommand.CreateFromTask<object>(
                async campaign_params =>
                {
                    this.tracking?.TrackGetPremiumButtonClick(this.FreemiumWindowType);

                    var user = this.CurrentUserProfile;
                    if (user != null)
                    {
                        FSharpOption<string> limitedAuthKey;
                        // Only auto-login users get an awaited limited auth key; everyone else
                        // passes FSharpOption None.
                        if (user.UserFeatures.IsAutoLogin)
                        {
                            limitedAuthKey = await addInApplication.SpellcheckingApi.Value.AuthSession
                                .GetLimitedAuthKey();
                        }
                        else
                        {
                            limitedAuthKey = FSharpOption<string>.None;
                        }

                        // LensAlertsParam is whatever the alert pipeline last computed, so it is
                        // null if the panel was never visible.
                        platformService.OpenUrlInBrowser(
                            endpointsApi.GetUpgradeUrl(
                                user?.UserProfileData?.UserId,
                                limitedAuthKey,
                                campaign_params?.ToString() ?? string.Empty,
                                this.LensAlertsParam));
                    }

                    //https://github.com/ReactiveUI/ReactiveUI/issues/846
                    await Task.Yield();
                },
            this.WhenAnyValue(x => x.CurrentUserProfile)
                .Select(x => x != null)
                .ObserveOn(dispatcherScheduler),
            dispatcherScheduler);

            var compositeDisposable = new CompositeDisposable();

            compositeDisposable.Add(this.userProfile);
            compositeDisposable.Add(this.NavigateToUpgradePage);

            // Every new document processor value, including null, collapses the panel.
            compositeDisposable.Add(addInChildInstance.DocumentProcessor.ObserveOn(dispatcherScheduler).Subscribe(
                                        p => { this.Visibility = Visibility.Collapsed; }));

            // Switch follows only the newest processor's State stream. A null processor maps to an
            // empty stream, so no state arrives until the next processor.
            compositeDisposable.Add(addInChildInstance.DocumentProcessor.ObserveOn(dispatcherScheduler)
                                        .Select(p => p?.State ?? Observable.Empty<SpellcheckingModelState>())
                                        .Switch().Subscribe(
                                        s =>
                                            {
                                                if (s == SpellcheckingModelState.SpellcheckingDisabled)
                                                {
                                                    this.Visibility = Visibility.Collapsed;
                                                }
                                            }));

            compositeDisposable.Add(hideFreemiumClickedObservable.ObserveOn(dispatcherScheduler)
                          .Subscribe(
                              a =>
                                  {
                                      // A user hide request uses Hidden, not Collapsed, matching
                                      // what Close does.
                                      this.Visibility = Visibility.Hidden;
                                  }));

            compositeDisposable.Add(freemiumHalfEntryLocalObservable.ObserveOn(dispatcherScheduler).Subscribe(
                                        freemiumType =>
                                            {
                                                // The type is set before Visibility so that tracking
                                                // and the alert pipeline see the new type once the
                                                // panel shows.
                                                this.FreemiumWindowType = freemiumType;
                                                this.Visibility = Visibility.Visible;
                                                this.tracking?.TrackGetPremiumSidebarShown(this.FreemiumWindowType);
                                            }));

            //LensAlerts on Freemium open update
            compositeDisposable.Add(
                freemiumHalfEntryLocalObservable
                    .CombineLatest(
                        this.WhenAnyValue(x => x.Visibility)
                            .Select(x => x == Visibility.Visible),
                        (freemiumType, visible) => new Tuple<bool, FreemiumPopUpWindowType>(visible, freemiumType))
                    .ObserveOn(dispatcherScheduler).Select(
                        item =>
                            {
                                // While visible, this follows the current processor's grouped
                                // alerts and switches when the processor changes. Otherwise it
                                // returns an empty stream, so the outer Switch drops the alert
                                // subscription.
                                if (item.Item1 != false)
                                {
                                    return addInChildInstance.DocumentProcessor.Select(
                                        documentProcessor =>
                                            (documentProcessor?.Alerts.GroupedAllAlertsObservable ?? Observable
                                                .Empty<(IEnumerable<IGroupedLensAlerts>, IDictionary<string, int>)>()))
                                    .Switch();
                                }

                                return Observable.Empty<(IEnumerable<IGroupedLensAlerts>, IDictionary<string, int>)>();
                            })
                    .Switch()
                    .Subscribe(
                        groupedAlerts =>
                            {
                                (IEnumerable<IGroupedLensAlerts> groupedLensAlerts, IDictionary<string, int> groupedAll) = groupedAlerts;
                                // Serializes the grouped lens alerts and compresses them with
                                // LZString into a URI-safe string for the upgrade URL.
                                this.LensAlertsParam = LZString.CompressToEncodedURIComponent(Serializer.GroupedLensAlerts(groupedLensAlerts));
                                
                                // Only Advanced and NoAdvanced panels get issue counts; other
                                // panel types just refresh LensAlertsParam.
                                if (this.FreemiumWindowType == FreemiumPopUpWindowType.Advanced
                                    || this.FreemiumWindowType == FreemiumPopUpWindowType.NoAdvanced)
                                {
                                    // The total is the sum of the per-group counts in the
                                    // dictionary.
                                    this.AdvancedIssuesCount = groupedAll.Sum(i => i.Value);

                                    if (this.AdvancedIssuesCount > 0)
                                    {
                                        // Keeps the five largest groups. For example, with counts
                                        // 10, 7, 5, 3, 2 and 1, the top five sum to 27 against a
                                        // total of 28, so a "more" row with 1 is added. With five
                                        // or fewer groups the sums match and no extra row is
                                        // added.
                                        var list = groupedAll
                                                    .Select(kv => new AdvancedIssuesGroup(kv.Key, kv.Value))
                                                    .OrderByDescending(g => g.Count)
                                                    .Take(5)
                                                    .ToList();
                                        // Recomputed here, but equal to AdvancedIssuesCount.
                                        int countAll = groupedAll.Sum(c => c.Value);
                                        int listCountSum = list.Sum(c => c.Count);
                                        if (listCountSum < countAll)
                                        {
                                            list.Add(new AdvancedIssuesGroup(Resources.FreemiumPopUpWindow_AdvancedIssues_more, countAll - listCountSum));
                                        }
                                        this.AdvancedIssuesGroups = list;
                                        this.FreemiumWindowType = FreemiumPopUpWindowType.Advanced;
                                    }
                                    else
                                    {
                                        this.FreemiumWindowType = FreemiumPopUpWindowType.NoAdvanced;
                                    }
                                }
                            }));
            


            this.compositeDisposable = compositeDisposable;

            // Close only hides the panel. Task.Yield makes the command finish asynchronously.
            this.Close = ReactiveCommand.CreateFromTask<object>(
                async a =>
                    {
                        this.Visibility = Visibility.Hidden;

                        await Task.Yield();
                    });

            this.undoObject = this.ShowAdvancedWithUndoButton.ToProperty(this, x => x.UndoAction, initialValue: null);
            
            // Awaits the pending undo callback, or a completed task if there is none, and then
            // runs Close. The resulting hide clears UndoAction through the subscription below.
            UndoLastCard = ReactiveCommand.CreateFromTask(async () => { await (UndoAction?.Invoke() ?? Task.CompletedTask); await this.Close.Execute(); });
            // WhenAny emits the current value on subscription, so the initial Collapsed state
            // already pushes one null. After that, every change to Collapsed or Hidden pushes
            // another.
            this.WhenAny(x => x.Visibility, x => x.GetValue()).Where(x => x != Visibility.Visible)
                .Subscribe(x => { this.ShowAdvancedWithUndoButton.OnNext(null); });
        }
        
        /// <summary>
        /// Null when no undo is pending.
        /// </summary>
        public Func<Task> UndoAction => this.undoObject.Value;

        public FreemiumPopUpWindowType FreemiumWindowType
        {
            get => this.freemiumWindowType;

            set => this.RaiseAndSetIfChanged(ref this.freemiumWindowType, value);
        }

        public int AdvancedIssuesCount
        {
            get => advancedIssuesCount;
            set => this.RaiseAndSetIfChanged(ref this.advancedIssuesCount, value);
        }

        public List<AdvancedIssuesGroup> AdvancedIssuesGroups
        {
            get => this.advancedIssuesGroups;
            set => this.RaiseAndSetIfChanged(ref this.advancedIssuesGroups, value);
        }

        /// <summary>
        /// Set without change notification; it is read only when NavigateToUpgradePage runs.
        /// </summary>
        public string LensAlertsParam { get; set; }

        public ReactiveCommand<object, Unit> NavigateToUpgradePage { get; set; }

        public IUserProfile CurrentUserProfile => this.userProfile.Value;

        public ReactiveCommand<Unit, Unit> UndoLastCard { get; }

        /// <summary>
        /// Takes Collapsed from processor changes or disabled spellchecking, Hidden from Close or
        /// hide requests, and Visible from open events.
        /// </summary>
        public Visibility Visibility
        {
            get => this.visibility;
            set
            {
                this.RaiseAndSetIfChanged(ref this.visibility, value);
            }
        }

        public bool HasClosed
        {
            get => this.hasClosed;
            set => this.RaiseAndSetIfChanged(ref this.hasClosed, value);
        }

        public ReactiveCommand<object, Unit> Close { get; private set; }

        public bool DontDisplayNotification { get; set; }

        /// <summary>
        /// Releases everything gathered in the constructor's CompositeDisposable: the profile
        /// helper, the upgrade command, the processor, hide and show subscriptions, and the alert
        /// pipeline.
        /// </summary>
        public void Dispose()
        {
            this.compositeDisposable.Dispose();
        }
    }
}
