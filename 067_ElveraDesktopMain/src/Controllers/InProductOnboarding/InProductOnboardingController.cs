/*
 * Decides which in-product onboarding popups for the Cheetah and Kh features may appear, builds
 * the popup view model for a step, and stores which steps were seen and completed as a remote
 * property. ShowStep first asks CanShowStep, which combines the flags set by SetCheetahStatus and
 * SetKhStatus with the loaded CheetahOnboardingState and per-step prerequisites. Showing a step
 * waits 700 ms, hands a view model to InProductOnboardingViewModel and subscribes to its shown,
 * closed and completed events for tracking. It then marks the step seen and completed and saves.
 * Saving first merges a freshly fetched remote copy when the last fetch is over a minute old, and
 * CheetahOnboardingState converts the step sets to and from the escaped JSON string that is
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.Primitives;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.Core;
using Elvera.Desktop.Core.InProductOnboarding;
using Elvera.Desktop.Services.DapiPropertiesProvider;
using Elvera.Domain.TextChecking.Cheetah;
using Elvera.UI.Classic.Cheetah.InProductOnboarding;
using Elvera.UI.Classic.Properties;
using Elvera.Utils.Disposable;
using LanguageExt;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using NLog;
using Elvera.Desktop.Features;
using Elvera.UI.Classic.Cheetah;

namespace Elvera.Desktop.Main.Controllers.InProductOnboarding;

public class InProductOnboardingController : IInProductOnboardingController
{
    private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
    private readonly DisposeBag _disposeBag = new DisposeBag();
    private readonly ICommonSettingsProvider _commonSettingsProvider;
    private readonly IFeatureAvailabilityProvider _featureAvailabilityProvider;
    private readonly IDapiPropertiesProvider _dapiPropertiesProvider;
    /// <summary>
    /// Must be set through SetCheetahUXInteractionTracker before a shown step raises its events,
    /// since the step handlers call it directly.
    /// </summary>
    private ICheetahUXInteractionTracker _uxInteractionTracker;
    /// <summary>
    /// Both flags start false, so no step is eligible until SetCheetahStatus is called with true,
    /// and for KhInElveraGo also SetKhStatus.
    /// </summary>
    private bool _isCheetahOn;
    private bool _isKhOn;
    /// <summary>
    /// None until InitCheetahOnboardingState runs; while None, every step reads as neither seen nor
    /// completed.
    /// </summary>
    private Option<CheetahOnboardingState> _cheetahOnboardingState;
    /// <summary>
    /// Key of the remote property holding the serialized state; used for the read, the fetch-age
    /// check, the fetch and the write.
    /// </summary>
    private const string _cheetahOnboardingPropertyName = "cheetah:onboardingState:llamaWin";

    public InProductOnboardingController(
        IDapiPropertiesProvider dapiPropertiesProvider,
        ICommonSettingsProvider commonSettingsProvider,
        IFeatureAvailabilityProvider featureAvailabilityProvider
    )
    {
        _dapiPropertiesProvider = dapiPropertiesProvider;
        _commonSettingsProvider = commonSettingsProvider;
        _featureAvailabilityProvider = featureAvailabilityProvider;

        // Created once and exposed read-only; each step's popup goes through this one instance,
        // and the previous step is closed before the next is shown.
        InProductOnboardingViewModel = new InProductOnboardingViewModel();
        // Ties closing the current step and detaching its handlers to the dispose bag that Dispose
        // clears.
        _disposeBag.Add(Disposable.Create(CleanUpStepListeners));
    }

    public InProductOnboardingViewModel InProductOnboardingViewModel { get; }

    public bool CanShowStep(InProductOnboardingStep step)
    {
        // Ineligible or already completed steps are rejected first; because showing a step also
        // marks it completed, a step passes this check at most once per loaded state.
        if (!IsEligible(step) || HasCompletedStep(step))
        {
            return false;
        }

        // Show only steps that have not been seen yet, provided their prerequisites are met
        if (!HasSeenStep(step))
        {
            // Example: Cheetah on, ElveraGoInitial completed and ElveraGoRewrite unseen gives
            // true; with ElveraGoInitial only seen it gives false.
            if (step == InProductOnboardingStep.ElveraGoRewrite)
            {
                // Show rewrite step only if initial step has been completed
                return HasCompletedStep(InProductOnboardingStep.ElveraGoInitial);
            }

            // KhInElveraGo waits for the review step to be completed; every other eligible, unseen
            // step has no prerequisite here.
            return step != InProductOnboardingStep.KhInElveraGo
                || HasCompletedStep(InProductOnboardingStep.ElveraGoReview);
        }

        // Reached when a step was seen but not completed, such as a lastSeen entry loaded from the
        // stored state.
        return false;
    }

    public void ShowStep(InProductOnboardingStep step, FrameworkElement targetElement)
    {
        if (!CanShowStep(step))
        {
            return;
        }

        // Eligibility already limits passing steps to the five Cheetah steps, so this check holds
        // for every step that reaches it.
        if (IsCheetahOnboardingStep(step))
        {
            ShowCheetahOnboardingStep(step, targetElement);
        }
    }

    /// <summary>
    /// The tip's first step, at the element the definition gives it.
    /// </summary>
    public void ShowStep(StepDefinition<InProductOnboardingStep> step)
    {
        // The definition is looked up by its InitialStep; a missing entry or a target that is not
        // a FrameworkElement shows nothing.
        if (step.TryGetValue(step.InitialStep, out var target) && target is FrameworkElement targetElement)
        {
            ShowStep(step.InitialStep, targetElement);
        }
    }

    public void Dispose() => _disposeBag.Clear();

    private bool HasSeenStep(InProductOnboardingStep step)
    {
        if (IsCheetahOnboardingStep(step))
        {
            // Returns false while no state is loaded, so an unloaded state never marks a step as
            // seen.
            return _cheetahOnboardingState
                .Map(state => state.IsStepSeen(step))
                .IfNone(() => false);
        }

        return false;
    }

    private bool HasCompletedStep(InProductOnboardingStep step)
    {
        if (IsCheetahOnboardingStep(step))
        {
            // Likewise false without loaded state, which makes the ElveraGoRewrite and
            // KhInElveraGo prerequisites fail until a state exists.
            return _cheetahOnboardingState
                .Map(state => state.IsStepCompleted(step))
                .IfNone(() => false);
        }

        return false;
    }

    private bool IsEligible(InProductOnboardingStep step)
    {
        if (IsKhInGgoOnboarding(step))
        {
            // KhInElveraGo is also a Cheetah step, so it is checked first to require both features.
            return _isCheetahOn && _isKhOn;
        }

        if (IsCheetahOnboardingStep(step))
        {
            return _isCheetahOn;
        }

        // Steps outside the five Cheetah steps are never eligible, so CanShowStep rejects them.
        return false;
    }

    /// <summary>
    /// Raised only from OnStepCompleted when the ElveraGoInitial popup completes.
    /// </summary>
    public event Event OnCheetahTryOutClicked;

    /// <summary>
    /// With useCompletedState, the four Cheetah steps count as completed and no remote read
    /// happens; KhInElveraGo is not in that set, so it can still be shown.
    /// </summary>
    public void InitCheetahOnboardingState(bool useCompletedState = false)
    {
        if (useCompletedState)
        {
            _cheetahOnboardingState = CheetahOnboardingState.GetCompletedCheetahOnboardingState();
            return;
        }

        // Reads the provider's value for the key; ForceInProductOnboarding discards stored
        // progress for a fresh state, and a missing property also yields a fresh state.
        _cheetahOnboardingState = _dapiPropertiesProvider
            .GetPropertyByKey(_cheetahOnboardingPropertyName)
            .Map(
                dapiState => _featureAvailabilityProvider.ForceInProductOnboarding
                    ? new CheetahOnboardingState()
                    : CheetahOnboardingState.FromDapiState(dapiState)
            )
            .IfNone(() => new CheetahOnboardingState());
    }

    public void SetCheetahStatus(bool isCheetahOn) => _isCheetahOn = isCheetahOn;

    public void SetKhStatus(bool isKhOn) => _isKhOn = isKhOn;

    public void SetCheetahUXInteractionTracker(ICheetahUXInteractionTracker uxInteractionTracker) =>
        _uxInteractionTracker = uxInteractionTracker;

    /// <summary>
    /// Five steps count as Cheetah steps, KhInElveraGo included; it is the only one
    /// IsKhInGgoOnboarding also matches.
    /// </summary>
    private static bool IsCheetahOnboardingStep(InProductOnboardingStep step) =>
        step switch
        {
            InProductOnboardingStep.ElveraGoInitial
                or InProductOnboardingStep.ElveraGoPrompts
                or InProductOnboardingStep.ElveraGoReview
                or InProductOnboardingStep.ElveraGoRewrite
                or InProductOnboardingStep.KhInElveraGo => true,
            _ => false
        };

    private static bool IsKhInGgoOnboarding(InProductOnboardingStep step) =>
        step switch
        {
            InProductOnboardingStep.KhInElveraGo => true,
            _ => false
        };

    /// <summary>
    /// ShowStep does not wait for this method: control returns at the first await, before the popup
    /// appears or the state is saved.
    /// </summary>
    private async void ShowCheetahOnboardingStep(InProductOnboardingStep step, FrameworkElement targetElement)
    {
        // Loads the stored state lazily when no earlier InitCheetahOnboardingState call did so.
        if (_cheetahOnboardingState.IsNone)
        {
            InitCheetahOnboardingState();
        }

        StepViewModelBase targetViewModel = null;
        switch (step)
        {
            case InProductOnboardingStep.ElveraGoInitial:
            {
                // The small popup flag wins over the example-asset flag, and with neither set the
                // plain initial tooltip is used; each initial variant opens above the target and
                // gets the preferred browser setting.
                if (_featureAvailabilityProvider.IsCheetahSmallOnboardingPopupEnabled)
                {
                    targetViewModel = new InitialSmallTooltipViewModel(
                        step,
                        targetElement,
                        PlacementMode.Top,
                        _commonSettingsProvider.PreferredBrowser
                    );
                }
                else if (_featureAvailabilityProvider.IsCheetahExampleAssetOnboardingPopupEnabled)
                {
                    targetViewModel = new InitialWithExampleTooltipViewModel(
                        step,
                        targetElement,
                        PlacementMode.Top,
                        _commonSettingsProvider.PreferredBrowser
                    );
                }
                else
                {
                    targetViewModel = new InitialTooltipViewModel(
                        step,
                        targetElement,
                        PlacementMode.Top,
                        _commonSettingsProvider.PreferredBrowser
                    );
                }

                break;
            }
            // The remaining steps share the green popup view model and differ only in placement
            // and resource texts; ElveraGoRewrite alone opens above its target.
            case InProductOnboardingStep.ElveraGoPrompts:
                targetViewModel = new InProductOnboardingGreenPopupViewModel(
                    step,
                    targetElement,
                    PlacementMode.Left,
                    Resources.InProductOnboarding_CheetahPromptStep_Title,
                    Resources.InProductOnboarding_CheetahPromptStep_Description
                );

                break;
            case InProductOnboardingStep.ElveraGoReview:
                targetViewModel = new InProductOnboardingGreenPopupViewModel(
                    step,
                    targetElement,
                    PlacementMode.Left,
                    Resources.InProductOnboarding_CheetahReviewStep_Title,
                    Resources.InProductOnboarding_CheetahReviewStep_Description
                );

                break;
            case InProductOnboardingStep.ElveraGoRewrite:
                targetViewModel = new InProductOnboardingGreenPopupViewModel(
                    step,
                    targetElement,
                    PlacementMode.Top,
                    Resources.InProductOnboarding_CheetahRewriteStep_Title,
                    Resources.InProductOnboarding_CheetahRewriteStep_Description
                );

                break;
            case InProductOnboardingStep.KhInElveraGo:
                targetViewModel = new InProductOnboardingGreenPopupViewModel(
                    step,
                    targetElement,
                    PlacementMode.Left,
                    Resources.InProductOnboarding_KhInGgo_Title,
                    Resources.InProductOnboarding_KhInGgo_Description
                );

                break;
        }

        // A step with no case leaves the view model null, so nothing is shown, marked or saved.
        if (targetViewModel != null)
        {
            // Closes the previous step and detaches its handlers before the new one is shown, so
            // events from the old popup no longer reach this controller.
            if (InProductOnboardingViewModel.ContentViewModel != null)
            {
                CleanUpStepListeners();
            }

            // The previous popup is already closed here, so the new one appears after a 700 ms
            // gap.
            await Task.Delay(700);

            InProductOnboardingViewModel.ShowStep(targetViewModel);
            // ContentViewModel is read after ShowStep, so the handlers attach to the view model
            // now in place; CleanUpStepListeners removes them on close, completion, the next step
            // or disposal.
            if (InProductOnboardingViewModel.ContentViewModel != null)
            {
                InProductOnboardingViewModel.ContentViewModel.StepShown += OnStepShown;
                InProductOnboardingViewModel.ContentViewModel.StepClosed += OnStepClosed;
                InProductOnboardingViewModel.ContentViewModel.StepCompleted += OnStepCompleted;
            }

            // The step is marked seen and completed as soon as it is shown, not when the user
            // completes it, so CanShowStep rejects it from here on even if the popup is dismissed.
            _cheetahOnboardingState
                .Iter(
                    state =>
                    {
                        state.MarkStepSeen(step);
                        state.MarkStepCompleted(step);
                    }
                );
            // Saving runs after the popup is up; a failed write is logged inside
            // SaveCheetahOnboardingState and the in-memory marks stay.
            await SaveCheetahOnboardingState();
        }
    }

    private async Task SaveCheetahOnboardingState()
    {
        // Nothing is saved while no state is loaded.
        var state = _cheetahOnboardingState.IfNone(() => null);
        if (!(state is null))
        {
            var timeSinceLastFetch = _dapiPropertiesProvider.GetElapsedTimeSinceLastFetch(_cheetahOnboardingPropertyName);
            // Fetches only when the last fetch is older than 60 seconds or never happened: 45 s
            // skips the fetch, 90 s or None fetches; the fetched copy is merged into the local
            // state before writing, so remote progress is kept.
            if (timeSinceLastFetch.Map(elapsed => elapsed > TimeSpan.FromSeconds(60)).IfNone(() => true))
            {
                (await _dapiPropertiesProvider.FetchPropertyAsync(_cheetahOnboardingPropertyName))
                    .Map(CheetahOnboardingState.FromDapiState)
                    .Iter(remoteState => state.MergeWith(remoteState));
            }

            // Only the write is guarded; its failure is logged and not rethrown.
            try
            {
                await _dapiPropertiesProvider.SetPropertyAsync(_cheetahOnboardingPropertyName, state.ToDapiState());
            }
            catch (Exception e)
            {
                _logger.Error(e, "Cannot save onboarding state in DAPI");
            }
        }
    }

    /// <summary>
    /// Maps each shown step to its own tracker call; a step with no case is not tracked.
    /// </summary>
    private void OnStepShown(InProductOnboardingStep step)
    {
        switch (step)
        {
            case InProductOnboardingStep.ElveraGoInitial:
                _uxInteractionTracker.TrackOnboardingPopupShow();
                break;
            case InProductOnboardingStep.ElveraGoPrompts:
                _uxInteractionTracker.TrackOnboardingPromptTooltip();
                break;
            case InProductOnboardingStep.ElveraGoReview:
                _uxInteractionTracker.TrackOnboardingReviewTextTooltip();
                break;
            case InProductOnboardingStep.ElveraGoRewrite:
                _uxInteractionTracker.TrackOnboardingRewriteTooltip();
                break;
            case InProductOnboardingStep.KhInElveraGo:
                _uxInteractionTracker.TrackOnboardingKhInGoTooltip();
                break;
        }
    }

    /// <summary>
    /// Closing the initial popup counts as a skip; closing any other step is not tracked.
    /// </summary>
    private void OnStepClosed(InProductOnboardingStep step)
    {
        if (step == InProductOnboardingStep.ElveraGoInitial)
        {
            _uxInteractionTracker.TrackOnboardingPopupSkip();
        }

        CleanUpStepListeners();
    }

    /// <summary>
    /// Completing the initial popup is tracked as next and raises OnCheetahTryOutClicked.
    /// </summary>
    private void OnStepCompleted(InProductOnboardingStep step)
    {
        if (step == InProductOnboardingStep.ElveraGoInitial)
        {
            _uxInteractionTracker.TrackOnboardingPopupNext();
            OnCheetahTryOutClicked?.Invoke();
        }

        CleanUpStepListeners();
    }

    /// <summary>
    /// Detaches the three handlers when a content view model exists, then closes the step in any
    /// case; it runs from the close and completion handlers, before a new step is shown, and from
    /// the dispose bag.
    /// </summary>
    private void CleanUpStepListeners()
    {
        if (InProductOnboardingViewModel.ContentViewModel != null)
        {
            InProductOnboardingViewModel.ContentViewModel.StepShown -= OnStepShown;
            InProductOnboardingViewModel.ContentViewModel.StepClosed -= OnStepClosed;
            InProductOnboardingViewModel.ContentViewModel.StepCompleted -= OnStepCompleted;
        }

        InProductOnboardingViewModel.CloseStep();
    }
}

/// <summary>
/// Holds completed Cheetah onboarding steps and, for each seen step, the Unix time in seconds it
/// was last seen, with completion also counting as seen. In stored form, completed entries are
/// step|client and seen entries step|client|seconds, inside camel-case JSON that is URI-escaped.
/// </summary>
internal class CheetahOnboardingState
{
    private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
    private const string _clientName = "llamaWin";
    /// <summary>
    /// Used only by ToDapiState; FromDapiState deserializes with default JsonConvert settings.
    /// </summary>
    private readonly JsonSerializerSettings _serializerSettings;

    private readonly Dictionary<InProductOnboardingStep, long> _stepsToLastSeenTime;
    private readonly System.Collections.Generic.HashSet<InProductOnboardingStep> _completedSteps;

    public CheetahOnboardingState()
    {
        _serializerSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,
            Converters = [
                new StringEnumConverter(new CamelCaseNamingStrategy(), true),
            ],
        };
        _completedSteps = new System.Collections.Generic.HashSet<InProductOnboardingStep>();
        _stepsToLastSeenTime = new Dictionary<InProductOnboardingStep, long>();
    }

    /// <summary>
    /// Takes the given collections without copying, so the caller's set and dictionary become this
    /// state's storage.
    /// </summary>
    private CheetahOnboardingState(System.Collections.Generic.HashSet<InProductOnboardingStep> completedSteps, Dictionary<InProductOnboardingStep, long> lastSeenSteps)
    {
        _serializerSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,
            Converters = [
                new StringEnumConverter(new CamelCaseNamingStrategy(), true),
            ],
        };
        _completedSteps = completedSteps;
        _stepsToLastSeenTime = lastSeenSteps;
    }

    private System.Collections.Generic.HashSet<InProductOnboardingStep> CompletedSteps => _completedSteps;

    private IDictionary<InProductOnboardingStep, long> SeenSteps => _stepsToLastSeenTime;

    /// <summary>
    /// No seen timestamps are set; IsStepSeen still reports these four steps as seen because they
    /// are completed.
    /// </summary>
    public static CheetahOnboardingState GetCompletedCheetahOnboardingState() =>
        new CheetahOnboardingState(
            new System.Collections.Generic.HashSet<InProductOnboardingStep>
            {
                InProductOnboardingStep.ElveraGoInitial,
                InProductOnboardingStep.ElveraGoPrompts,
                InProductOnboardingStep.ElveraGoReview,
                InProductOnboardingStep.ElveraGoRewrite
            },
            new Dictionary<InProductOnboardingStep, long>());

    public static CheetahOnboardingState FromDapiState(string dapiState)
    {
        // A null, empty or literal "<empty>" value starts a fresh state with nothing seen or
        // completed.
        if (string.IsNullOrEmpty(dapiState) || dapiState == "<empty>")
        {
            return new CheetahOnboardingState();
        }

        try
        {
            // The stored string is URI-unescaped first, reversing the escaping in ToDapiState.
            var serializable = JsonConvert.DeserializeObject<CheetahOnboardingStateSerializable>(Uri.UnescapeDataString(dapiState));
            // Only the text before the first '|' is kept, so step|client yields just the step.
            var completedSteps = new System.Collections.Generic.HashSet<InProductOnboardingStep>(
                serializable.Completed
                    .Map(s => s.Split('|').First())
                    .Map(InProductOnboardingStepConverter.FromString)
            );
            // Each seen entry uses its first segment as the step and its last as seconds, so
            // step|client|500 maps the step to 500; a step listed twice makes ToDictionary throw,
            // which the catch handles like unparseable input.
            var lastSeenSteps = serializable
                .LastSeen
                .Map(s => s.Split('|'))
                .Map(
                    entry => (
                        step: InProductOnboardingStepConverter.FromString(entry.First()),
                        timestamp: long.Parse(entry.Last())
                    )
                )
                .ToDictionary(entry => entry.step, entry => entry.timestamp);

            return new CheetahOnboardingState(completedSteps, lastSeenSteps);
        }
        catch (Exception e)
        {
            _logger.Error(e, "Cannot parse saved DAPI state");
        }

        // Any parse failure, such as a timestamp long.Parse rejects, falls back to the four-step
        // completed state, so those popups are not shown.
        return GetCompletedCheetahOnboardingState();
    }

    public string ToDapiState()
    {
        var serializable = new CheetahOnboardingStateSerializable(
            _completedSteps.Map(
                step => $"{InProductOnboardingStepConverter.ToString(step)}|{_clientName}"
            ),
            _stepsToLastSeenTime.Map(entry => $"{InProductOnboardingStepConverter.ToString(entry.Key)}|{_clientName}|{entry.Value}")
        );
        // Each completed and seen entry is tagged with _clientName; the JSON is URI-escaped so
        // FromDapiState can reverse it.
        return Uri.EscapeDataString(JsonConvert.SerializeObject(serializable, _serializerSettings));
    }

    /// <summary>
    /// Completed steps are unioned; for seen steps the later timestamp wins: local 100 and remote
    /// 200 gives 200, local 300 and remote 200 keeps 300, and steps only the remote has are added.
    /// </summary>
    public void MergeWith(CheetahOnboardingState stepToMerge)
    {
        _completedSteps.UnionWith(stepToMerge.CompletedSteps);

        foreach (var candidate in stepToMerge.SeenSteps)
        {
            if (_stepsToLastSeenTime.TryGetValue(candidate.Key, out var previousSeenTimestamp))
            {
                if (previousSeenTimestamp < candidate.Value)
                {
                    _stepsToLastSeenTime[candidate.Key] = candidate.Value;
                }
            }
            else
            {
                _stepsToLastSeenTime.Add(candidate.Key, candidate.Value);
            }
        }
    }

    public Option<TimeSpan> GetElapsedTimeSinceLastSeen(InProductOnboardingStep step)
    {
        if (_stepsToLastSeenTime.TryGetValue(step, out var timestamp))
        {
            // Timestamps are Unix seconds, so this is the span from that second to now; a step
            // never seen gives None.
            return DateTimeOffset.UtcNow - DateTimeOffset.FromUnixTimeSeconds(timestamp);
        }

        return Option<TimeSpan>.None;
    }

    public bool IsStepCompleted(InProductOnboardingStep step) => _completedSteps.Contains(step);

    public bool IsStepSeen(InProductOnboardingStep step) =>
        _stepsToLastSeenTime.ContainsKey(step) || IsStepCompleted(step);

    public void MarkStepCompleted(InProductOnboardingStep step) => _completedSteps.Add(step);

    /// <summary>
    /// Overwrites any earlier timestamp with the current Unix time in seconds.
    /// </summary>
    public void MarkStepSeen(InProductOnboardingStep step) =>
        _stepsToLastSeenTime[step] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
}

/// <summary>
/// Shape written to JSON; under the camel-case resolver the two collections appear as lastSeen and
/// completed string arrays.
/// </summary>
internal class CheetahOnboardingStateSerializable
{
    public CheetahOnboardingStateSerializable(IEnumerable<string> completed, IEnumerable<string> lastSeen)
    {
        LastSeen = lastSeen;
        Completed = completed;
    }

    public IEnumerable<string> LastSeen { get; set; }
    public IEnumerable<string> Completed { get; set; }
}
