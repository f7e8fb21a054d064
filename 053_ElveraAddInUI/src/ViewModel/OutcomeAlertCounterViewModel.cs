/*
 * Turns a stream of document processors into alert counts per category and exposes them as
 * bindable properties. Each count selects the current processor's counter observable and switches
 * to it, so only the latest processor feeds it. Each count is then throttled by 100 ms and held by
 * an ObservableAsPropertyHelper. The total count also depends on the user profile: it subtracts
 * muted alerts, and also advanced alerts when there is no active subscription. Invalidated folds
 * every property into one change signal, and Dispose ends all subscriptions through the composite.
 */
namespace Elvera.AddIn.UI.ViewModel
{
    using System;
    using System.Reactive;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;

    using Elvera.AddIn.Interfaces;
    using Elvera.AddIn.Model.Checking;
    using Elvera.Batteries;

    using ReactiveUI;

    public class OutcomeAlertCounterViewModel : ReactiveObject, IOutcomeAlertCounterViewModel, IDisposable
    {
        /// <summary>
        /// Holds every property helper so that one Dispose call ends each helper's subscription to
        /// its source pipeline.
        /// </summary>
        private readonly CompositeDisposable compositeDisposable;

        /// <summary>
        /// Filled on first read of Invalidated, so later reads return the same observable instead
        /// of building a new one.
        /// </summary>
        private IObservable<Unit> invalidated;

        private readonly ObservableAsPropertyHelper<int> remainingCorrectnessAlerts;
        private readonly ObservableAsPropertyHelper<int> remainingClarityAlerts;
        private readonly ObservableAsPropertyHelper<int> remainingEngagementAlerts;
        private readonly ObservableAsPropertyHelper<int> remainingDeliveryAlerts;
        private readonly ObservableAsPropertyHelper<int> remainingStyleGuideAlerts;
        private readonly ObservableAsPropertyHelper<int> remainingAdvancedAlerts;
        private readonly ObservableAsPropertyHelper<int> remainingAllAlerts;
        private readonly ObservableAsPropertyHelper<int> remainingMutedAlerts;

        /// <summary>
        /// Throttle publishes a value only after this much quiet. For example, counts 5, 6 and 7
        /// arriving within 50 ms publish only 7, and only 100 ms after the 7 arrives.
        /// </summary>
        private readonly TimeSpan throttleUpdateUI = TimeSpan.FromMilliseconds(100);

        /// <summary>
        /// Latest category name and muting operation from the current processor. Null processors
        /// are filtered out, so the last value stays in place until a non-null processor publishes.
        /// </summary>
        private readonly ObservableAsPropertyHelper<(string categoryDisplayName, CategoryMutingOperation categoryMutingOperation)>
            mutedCategoryChanges;

        public OutcomeAlertCounterViewModel(
            IObservableProperty<IDocumentProcessor> documentProcessorProperty,
            IObservableProperty<ICheckingSettings> checkingSettings,
            IObservableProperty<IUserProfile> userProfile)
        {
            // The five category counts and the advanced count share one pipeline that differs only
            // by filter. A null processor, alerts object or counter gives a constant 0.
            this.remainingCorrectnessAlerts = this.CreateAlertCountProperty(
                                                 documentProcessorProperty,
                                                 checkingSettings,
                                                 OutcomeFilter.CorrectnessGroup,
                                                 x => x.RemainingCorrectnessAlerts);

            this.remainingClarityAlerts = this.CreateAlertCountProperty(
                                                        documentProcessorProperty,
                                                        checkingSettings,
                                                        OutcomeFilter.ClarityGroup,
                                                        x => x.RemainingClarityAlerts);

            this.remainingEngagementAlerts = this.CreateAlertCountProperty(
                                                        documentProcessorProperty,
                                                        checkingSettings,
                                                        OutcomeFilter.EngagementGroup,
                                                        x => x.RemainingEngagementAlerts);

            this.remainingDeliveryAlerts = this.CreateAlertCountProperty(
                                                        documentProcessorProperty,
                                                        checkingSettings,
                                                        OutcomeFilter.DeliveryGroup,
                                                        x => x.RemainingDeliveryAlerts);

            this.remainingStyleGuideAlerts = this.CreateAlertCountProperty(
                                                        documentProcessorProperty,
                                                        checkingSettings,
                                                        OutcomeFilter.StyleGuideGroup,
                                                        x => x.RemainingStyleGuideAlerts);

            this.remainingAdvancedAlerts = this.CreateAlertCountProperty(
                                                        documentProcessorProperty,
                                                        checkingSettings,
                                                        OutcomeFilter.Advanced,
                                                        x => x.RemainingAdvancedAlerts);

            // Builds one count observable for each processor and profile pair. Null profiles are
            // dropped, so CombineLatest waits until a real profile has arrived. For example, with
            // all 10, muted 2 and advanced 3, a subscriber gets 8 and a non-subscriber gets 5.
            var combinedUserIsPremiumAndDocumentProcessorWithAlertCounter =
                documentProcessorProperty.CombineLatest<IDocumentProcessor, IUserProfile, IObservable<int>>(
                    userProfile.Where(up => up != null),
                    (processor, profile) =>
                        {
                            var all = processor?.Alerts?.AlertCounter?.All ?? Observable.Return(0);
                            var advanced = processor?.Alerts?.AlertCounter?.Advanced ?? Observable.Return(0);
                            var muted = processor?.Alerts.AlertCounter?.Muted ?? Observable.Return(0);
                            return profile.UserProfileData.HasActiveSubscription ? 
                                all.CombineLatest(muted, (a,m) => a-m) :
                                all.CombineLatest(muted, advanced, (a, m, ad) => a - m - ad);
                        });


            // Switch drops the inner stream of the previous pair whenever the processor or the
            // profile changes, so counters from a replaced processor stop feeding this value.
            this.remainingAllAlerts = combinedUserIsPremiumAndDocumentProcessorWithAlertCounter 
                                            .Switch()
                                            .Throttle(this.throttleUpdateUI)
                                            .ToProperty(this, x => x.RemainingAllAlerts);

            // The muted count reads straight from the processor, with 0 while there is no
            // processor or counter.
            this.remainingMutedAlerts = documentProcessorProperty
                                            .Select(x => x?.Alerts.AlertCounter?.Muted ?? Observable.Return(0))
                                            .Switch()
                                            .Throttle(this.throttleUpdateUI)
                                            .ToProperty(this, x => x.RemainingMutedAlerts);


            // Null processors are skipped rather than mapped to a default, so this property keeps
            // its last tuple when the processor goes away.
            this.mutedCategoryChanges = documentProcessorProperty
                                            .Where(Obj.IsNotNull)
                                            .Select(dp=>dp.MutedCategoryChanges)
                                            .Switch()
                                            .Throttle(this.throttleUpdateUI)
                                            .ToProperty(this, x => x.MutedCategoryChanges);

            
            // Any new property helper must also be added here, or its subscription outlives
            // Dispose.
            this.compositeDisposable = new CompositeDisposable
                                           {
                                               this.remainingCorrectnessAlerts,
                                               this.remainingClarityAlerts,
                                               this.remainingEngagementAlerts,
                                               this.remainingDeliveryAlerts,
                                               this.remainingStyleGuideAlerts,
                                               this.remainingAdvancedAlerts,
                                               this.remainingAllAlerts,
                                               this.remainingMutedAlerts,
                                               this.mutedCategoryChanges
                                           };
        }

        /// <summary>
        /// Created lazily on first access. WhenAnyValue emits once on subscription with the current
        /// values, and again whenever any of the nine properties changes. The values themselves are
        /// discarded, so subscribers only learn that something changed and must re-read the
        /// properties.
        /// </summary>
        public IObservable<Unit> Invalidated =>
            this.invalidated ?? (this.invalidated = this.WhenAnyValue(
                                                           x => x.RemainingAllAlerts,
                                                           x => x.RemainingAdvancedAlerts,
                                                           x => x.RemainingCorrectnessAlerts,
                                                           x => x.RemainingClarityAlerts,
                                                           x => x.RemainingEngagementAlerts,
                                                           x => x.RemainingDeliveryAlerts,
                                                           x => x.RemainingStyleGuideAlerts,
                                                           x => x.RemainingMutedAlerts,
                                                           x => x.MutedCategoryChanges,
                                                           (a, b, c, d, e, f, g, h, i) => Unit.Default));

        /// <summary>
        /// Each property returns the helper's latest published value. Before the first emission
        /// reaches the helper, the value is 0.
        /// </summary>
        public int RemainingCorrectnessAlerts => this.remainingCorrectnessAlerts.Value;

        public int RemainingClarityAlerts => this.remainingClarityAlerts.Value;

        public int RemainingEngagementAlerts => this.remainingEngagementAlerts.Value;

        public int RemainingDeliveryAlerts => this.remainingDeliveryAlerts.Value;

        public int RemainingStyleGuideAlerts => this.remainingStyleGuideAlerts.Value;

        public int RemainingAdvancedAlerts => this.remainingAdvancedAlerts.Value;

        public int RemainingAllAlerts => this.remainingAllAlerts.Value;

        public int RemainingMutedAlerts => this.remainingMutedAlerts.Value;

        /// <summary>
        /// Before the first change arrives this is the default tuple: a null name and the enum's
        /// zero value.
        /// </summary>
        public (string, CategoryMutingOperation) MutedCategoryChanges => this.mutedCategoryChanges.Value;

        /// <summary>
        /// Disposing the composite disposes every helper, which unsubscribes its pipeline. Values
        /// read after this stay frozen at their last value.
        /// </summary>
        public void Dispose()
        {
            this.compositeDisposable.Dispose();
        }

        /// <summary>
        /// Maps the current processor to its counter filtered by checkingFilter, switching to a
        /// fresh counter on each processor change. The property expression names the property that
        /// the helper raises change notifications for, so it must match the property that reads the
        /// returned helper.
        /// </summary>
        private ObservableAsPropertyHelper<int> CreateAlertCountProperty(
            IObservableProperty<IDocumentProcessor> documentProcessorProperty,
            IObservableProperty<ICheckingSettings> checkingSettings,
            ICheckingFilter checkingFilter,
            System.Linq.Expressions.Expression<Func<OutcomeAlertCounterViewModel, int>> property) =>
            documentProcessorProperty
                .Select(x => x?.Alerts?.AlertCounter?.ByFilter(checkingFilter) ?? Observable.Return(0))
                .Switch()
                .Throttle(this.throttleUpdateUI)
                .ToProperty(this, property);
    }
}
