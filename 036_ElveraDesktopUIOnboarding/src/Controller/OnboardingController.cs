/*
 * Runs the onboarding window, which shows either a web page or the native paged flow. On start it
 * records the attempt metric. It then either shows the web page, with its page messages, presenter
 * events and a 5 s ready timer held in a separate dispose bag, or shows the native pages. After
 * that it starts the state machine and subscribes to auth and premium events. A web failure (init
 * error, timeout or protocol major mismatch) clears the web subscriptions and shows the native
 * flow on the dispatcher. Native view model callbacks and auth or premium events become state
 * machine transitions on the dispatcher. Finish, start, page finish and presenter hiding all end
 * in OnStop.
 */
using System;
using System.Linq;
using System.Timers;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Parallel.Tasks;
using Elvera.Desktop.Core;
using Elvera.Desktop.Core.Onboarding;
using Elvera.Desktop.Features;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Services.AppIdentity;
using Elvera.Desktop.Services.CallbackPages;
using Elvera.Desktop.UI.Onboarding.Controller.States;
using Elvera.Desktop.UI.Onboarding.ViewModels;
using Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces;
using Elvera.Services.Auth.Data;
using Elvera.Services.Auth.Interfaces;
using Elvera.Services.Premium;
using Elvera.Utils;
using Elvera.Utils.Dispatching;
using Elvera.Utils.Disposable;
using Elvera.Utils.StateMachine;
using LanguageExt;
using NLog;
using PInvoke;

namespace Elvera.Desktop.UI.Onboarding.Controller
{
    public class OnboardingController : IOnboardingViewModelListener, IAuthListener, IPremiumControllerListener
    {
        /// <summary>
        /// Timeout for receiving the 'Ready' message from the web page.
        /// </summary>
        private const int _webOnboardingReadyTimeoutMs = 5000;

        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        private readonly IDispatcher _dispatcher;
        private readonly IAuthManager _authManager;
        private readonly IAppIdentityProvider _appIdentityProvider;
        private readonly StateMachine<State> _stateMachine;
        private readonly IBusinessMetricTracker _businessMetricTracker;
        private readonly IPremiumController _premiumController;
        private readonly ICallbackPagesService _callbackPagesService;
        private readonly IOnboardingPresenter _presenter;
        private readonly IWebOnboardingOperations _webOnboardingOperations;
        private readonly OnboardingViewModel _nativeOnboardingViewModel;
        private readonly WebHelper _webHelper;
        private readonly IOnboardingSettingsProvider _onboardingSettingsProvider;
        private readonly ICoreSettingsProvider _coreSettingsProvider;
        private readonly IFeatureAvailabilityProvider _featureAvailabilityProvider;
        /// <summary>
        /// Holds the subscriptions to the auth and premium listeners. They live for the whole
        /// session and are released in OnStop.
        /// </summary>
        private readonly DisposeBag _disposeBag = new DisposeBag();
        /// <summary>
        /// Holds everything tied to the web page: page message handlers, presenter events, the
        /// identity handler and the timer stop. It is cleared both on fallback to native and on
        /// stop, so clearing it detaches the whole web path at once.
        /// </summary>
        private readonly DisposeBag _disposeBagWebOnboarding = new DisposeBag();
        /// <summary>
        /// Guards the check-and-set of _isNativeOnboardingShown.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Created in ShowWebOnboardingPresenter and left null when only the native flow runs.
        /// </summary>
        private Timer _webOnboardingLoadingTimeoutTimer;
        /// <summary>
        /// Volatile because it is set under the lock, possibly on another thread, and read without
        /// the lock in the fast check and in OnStop. A true value also makes OnStop report the
        /// native flow.
        /// </summary>
        private volatile bool _isNativeOnboardingShown;

        public OnboardingController(
            IDispatcher dispatcher,
            IAuthManager authManager,
            IAppIdentityProvider appIdentityProvider,
            IBusinessMetricTracker businessMetricTracker,
            IPremiumController premiumController,
            ICallbackPagesService callbackPagesService,
            IOnboardingPresenter presenter,
            IWebOnboardingOperations webOnboardingOperations,
            WebHelper webHelper,
            IOnboardingSettingsProvider onboardingSettingsProvider,
            ICoreSettingsProvider coreSettingsProvider,
            IFeatureAvailabilityProvider featureAvailabilityProvider,
            ITaskRunner taskRunner)
        {
            _dispatcher = dispatcher;
            _authManager = authManager;
            _appIdentityProvider = appIdentityProvider;
            _businessMetricTracker = businessMetricTracker;
            _premiumController = premiumController;
            _callbackPagesService = callbackPagesService;
            _presenter = presenter;
            _webOnboardingOperations = webOnboardingOperations;
            _webHelper = webHelper;
            _onboardingSettingsProvider = onboardingSettingsProvider;
            _coreSettingsProvider = coreSettingsProvider;
            _featureAvailabilityProvider = featureAvailabilityProvider;

            // The view model reports user actions back through this controller's
            // IOnboardingViewModelListener methods.
            _nativeOnboardingViewModel = new OnboardingViewModel(this);
            var onboardingContext = new OnboardingContext(
                _nativeOnboardingViewModel,
                businessMetricTracker,
                premiumController,
                featureAvailabilityProvider);
            // All states share one context. The machine starts in InitialState and stays there
            // until OnStart fires the first transition.
            _stateMachine = new StateMachine<State>(_dispatcher, taskRunner, new InitialState(onboardingContext));
        }

        public void OnStart()
        {
            // Track the onboarding type chosen by the experiment in the onboarding attempt event.
            _coreSettingsProvider.ExperimentationOnboardingType.Iter(onboardingType =>
            {
                // Any experiment value other than Web is tracked as Native. With no experiment
                // value, nothing is tracked.
                var onboardingTypeEvent = onboardingType == Utils.OnboardingType.Web ? Gnar.OnboardingType.Web : Gnar.OnboardingType.Native;
                _businessMetricTracker.OnboardingAttempt(onboardingTypeEvent);
            });

            // On the web path, page messages and presenter hiding are wired before the page is
            // shown. Each is registered in the web bag, so a fallback or stop removes them
            // together.
            if (_featureAvailabilityProvider.IsWebOnboardingEnabled)
            {
                _disposeBagWebOnboarding.Add(SubscribeToWebView(_webOnboardingOperations));
                _presenter.Hiding += PresenterHiding;
                _disposeBagWebOnboarding.Add(Disposable.Create(() =>
                {
                    _presenter.Hiding -= PresenterHiding;
                }));
                ShowWebOnboardingPresenter();
            }
            else
            {
                ShowNativeOnboardingPresenter();
            }

            // The native state machine starts on both paths, so the native view model already
            // holds its first page if the web path later falls back.
            _stateMachine.Transition(x => x.OnStart());
            // These subscriptions go in the session bag and stay until OnStop.
            _disposeBag.Add(_authManager.Listeners.SubscribeWithToken(this));
            _disposeBag.Add(_premiumController.Listeners.SubscribeWithToken(this));
        }

        private void OnStop() => OnStop(Option<NextFlowType>.None);

        /// <summary>
        /// Shuts down in order: final transition, drop all subscriptions, hide. Clearing the web
        /// bag before Hide detaches PresenterHiding first, so a Hiding event raised during Hide
        /// cannot call back into OnStop.
        /// </summary>
        private void OnStop(Option<NextFlowType> nextFlowType)
        {
            _stateMachine.Transition(x => x.OnStop());
            _disposeBag.Clear();
            _disposeBagWebOnboarding.Clear();
            _presenter.Hide();

            // PremiumUpgrade starts an upgrade without awaiting it. Any other or missing flow
            // opens a callback page. With no flow given, that page is Native if the native pages
            // were shown and Web otherwise.
            if (nextFlowType.Exists(f => f == NextFlowType.PremiumUpgrade))
            {
                _ = _premiumController.StartUpgrade(PremiumUpgradeSource.OnboardingNextFlow);
            }
            else
            {
                _callbackPagesService.OpenOnOnboardingIsFinished(nextFlowType.IfNone(() =>
                    _isNativeOnboardingShown ? NextFlowType.Native : NextFlowType.Web));
            }
        }

        private void WebViewOnFinish(Option<NextFlowType> nextFlowType) => OnStop(nextFlowType);

        private void SignIn()
        {
            _authManager.AuthController.SignInAsync();
        }

        private void SignUp()
        {
            _authManager.AuthController.SignUpAsync();
        }

        /// <summary>
        /// Passes auth results to the web page. Log-in and sign-up bring the window forward and
        /// send the user data, log-out sends only the user id, and other intents are ignored. This
        /// handler is attached only after a compatible Ready message.
        /// </summary>
        private void IdentityChanged(AuthResult authResult, AuthIntent authIntent)
        {
            switch (authIntent)
            {
                case AuthIntent.LogIn:
                case AuthIntent.SignUp:
                    _presenter.ActivateWebOnboarding();
                    _webOnboardingOperations.SignedIn(UserData.FromUserInfo(authResult.UserInfo));
                    break;
                case AuthIntent.LogOut:
                    _webOnboardingOperations.SignedOut(authResult.UserInfo.Id);
                    break;
            }
        }

        /// <summary>
        /// Closing the window from outside ends onboarding as if finished, with no chosen next
        /// flow.
        /// </summary>
        private void PresenterHiding()
        {
            OnStop();
        }

        /// <summary>
        /// Ready leads to the protocol check, SignIn and SignUp start auth, and Finish ends
        /// onboarding. The returned disposable detaches all four handlers at once.
        /// </summary>
        private IDisposable SubscribeToWebView(IWebOnboardingOperations webOnboardingOperations)
        {
            webOnboardingOperations.PageMessages.Ready += OnWebOnboardingStartedSuccessfully;
            webOnboardingOperations.PageMessages.SignIn += SignIn;
            webOnboardingOperations.PageMessages.SignUp += SignUp;
            webOnboardingOperations.PageMessages.Finish += WebViewOnFinish;

            return new DisposeBag().Add(Disposable.Create(() =>
            {
                webOnboardingOperations.PageMessages.Ready -= OnWebOnboardingStartedSuccessfully;
                webOnboardingOperations.PageMessages.SignIn -= SignIn;
                webOnboardingOperations.PageMessages.SignUp -= SignUp;
                webOnboardingOperations.PageMessages.Finish -= WebViewOnFinish;
            }));
        }

        /// <summary>
        /// The error handler is attached before ShowWebOnboarding so that a failure raised while
        /// showing is caught. The timer then gives the page 5000 ms to send Ready before the flow
        /// falls back to native.
        /// </summary>
        private void ShowWebOnboardingPresenter()
        {
            _presenter.WebOnboardingInitializationError += OnWebOnboardingPresenterInitializationError;
            _disposeBagWebOnboarding.Add(Disposable.Create(() =>
            {
                _presenter.WebOnboardingInitializationError -= OnWebOnboardingPresenterInitializationError;
            }));

            _presenter.ShowWebOnboarding();

            _webOnboardingLoadingTimeoutTimer = new Timer(_webOnboardingReadyTimeoutMs);
            _webOnboardingLoadingTimeoutTimer.Elapsed += OnWebOnboardingLoadingTimeoutTimerElapsed;
            _webOnboardingLoadingTimeoutTimer.Start();

            _disposeBagWebOnboarding.Add(Disposable.Create(StopWebOnboardingLoadingTimeoutTimer));
        }

        /// <summary>
        /// Clearing the web bag detaches the page and presenter handlers and stops the timer before
        /// the switch. The native presenter is shown through the dispatcher because this method can
        /// run on the timer's thread-pool thread.
        /// </summary>
        private void OnWebOnboardingInitializationFailed()
        {
            _disposeBagWebOnboarding.Clear();
            _dispatcher.InvokeAsync(ShowNativeOnboardingPresenter);
        }

        private void OnWebOnboardingPresenterInitializationError()
        {
            OnWebOnboardingInitializationFailed();
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread and repeats by default.
        /// Stopping it first makes the timeout fire once.
        /// </summary>
        private void OnWebOnboardingLoadingTimeoutTimerElapsed(object sender, ElapsedEventArgs e)
        {
            StopWebOnboardingLoadingTimeoutTimer();

            _logger.Warn("WebOnboarding. Loading timeout");
            OnWebOnboardingInitializationFailed();
        }

        /// <summary>
        /// Only major versions are compared. For example, with 2.3 expected, an actual 2.9
        /// proceeds, while an actual 3.0 logs both versions and falls back to native.
        /// </summary>
        private void OnWebOnboardingStartedSuccessfully(Version protocolVersion)
        {
            StopWebOnboardingLoadingTimeoutTimer();

            if (protocolVersion.Major != _onboardingSettingsProvider.WebOnboardingVersion.Major)
            {
                var versions = new
                {
                    Expected = _onboardingSettingsProvider.WebOnboardingVersion,
                    Actual = protocolVersion
                };

                _logger.Warn("WebOnboarding. Onboarding protocol mismatch.", versions);
                OnWebOnboardingInitializationFailed();
                return;
            }

            // Identity changes reach the page only after a compatible Ready. The handler is
            // removed together with the web bag.
            _authManager.IdentityChanged += IdentityChanged;
            _disposeBagWebOnboarding.Add(Disposable.Create(() =>
            {
                _authManager.IdentityChanged -= IdentityChanged;
            }));

            // Starts the page with the current user, the container ids and an empty last option.
            _webOnboardingOperations.Start(UserData.FromUserInfo(_authManager.UserInfo), _appIdentityProvider.ContainerId, _appIdentityProvider.ReferralContainerId, Prelude.None);
        }

        /// <summary>
        /// Can be reached from more than one failure path (timer, init error, protocol mismatch),
        /// each on its own thread. The unlocked check is a fast exit, and the locked re-check makes
        /// sure the presenter is shown only once.
        /// </summary>
        private void ShowNativeOnboardingPresenter()
        {
            if (_isNativeOnboardingShown)
            {
                return;
            }

            lock (_lock)
            {
                if (_isNativeOnboardingShown)
                {
                    return;
                }

                _isNativeOnboardingShown = true;
            }

            _presenter.ShowNativeOnboarding(_nativeOnboardingViewModel);
        }

        /// <summary>
        /// Called on Ready, on timeout, and when the web bag is cleared.
        /// </summary>
        private void StopWebOnboardingLoadingTimeoutTimer()
        {
            _webOnboardingLoadingTimeoutTimer.Stop();
            _webOnboardingLoadingTimeoutTimer.Elapsed -= OnWebOnboardingLoadingTimeoutTimerElapsed;
        }

#region IOnboardingViewModelListener

        /// <summary>
        /// View model callbacks are queued on the dispatcher, so transitions run there and not on
        /// the caller's thread.
        /// </summary>
        public void OnNext()
        {
            _dispatcher.InvokeAsync(() => _stateMachine.Transition(x => x.OnNext()));
        }

        /// <summary>
        /// Page names are parsed without regard to case. An unknown name skips the close metric,
        /// but onboarding still stops.
        /// </summary>
        public void OnFinish(string pageName)
        {
            if (Enum.TryParse(pageName, true, out OnboardingPage onboardingPage))
            {
                _businessMetricTracker.OnboardingClose(onboardingPage);
            }

            _dispatcher.InvokeAsync(OnStop);
        }

        public async void OnLogIn()
        {
            await _authManager.LogInAsync(UiArea.OnboardingAllSetPage);
        }

        public async void OnSignUp()
        {
            await _authManager.SignUpAsync(UiArea.OnboardingAllSetPage);
        }

        public void OnStartElvera()
        {
            _businessMetricTracker.StartUsingElvera();
            OnStop();
        }

        /// <summary>
        /// The window that is active before the upgrade is saved so it can be brought back to the
        /// front after a successful upgrade. If the upgrade fails, focus is left as it is.
        /// </summary>
        public async void OnUpgrade()
        {
            var activeWindow = User32.GetActiveWindow();
            var isUpgradeSuccess = await _premiumController.StartUpgrade(PremiumUpgradeSource.OnboardingWelcome);

            if (isUpgradeSuccess)
            {
                User32.SetForegroundWindow(activeWindow);
            }
        }

        /// <summary>
        /// An unrecognised source skips tracking, but the link still opens in the browser.
        /// </summary>
        public void OnLinkOpened(Uri uri, string source)
        {
            if (Enum.TryParse(source, true, out OnboardingClickAction onboardingClickAction))
            {
                _businessMetricTracker.OnboardingAllSetPageClick(onboardingClickAction);
            }

            _webHelper.OpenUriInBrowser(uri);
        }

        public void OnSkipPersonalizationSurvey()
        {
            _dispatcher.InvokeAsync(() => _stateMachine.Transition(x => x.OnSkipPersonalizationSurvey()));
        }

        /// <summary>
        /// Every answer is tracked as a comma-joined list of option keys. For the Role question,
        /// the first option's key is also saved under the lowercased question key. The transition
        /// is queued after both steps.
        /// </summary>
        public void OnPersonalizationSurveyAnswer(PersonalizationSurveyQuestionKey key, System.Collections.Generic.IEnumerable<SurveyQuestionOption> answers)
        {
            _businessMetricTracker.OnboardingPersonalizationSurveyContinueClick(key.ToString(), Converters.TrackingConverter.PersonalizationSurveyAnswersToString(answers));

            if (key.Equals(PersonalizationSurveyQuestionKey.Role))
            {
                _authManager.SaveCustomFieldToUserData(key.ToString().ToLower(), answers.First().Key);
            }

            _dispatcher.InvokeAsync(() => _stateMachine.Transition(x => x.OnPersonalizationSurveyAnswer(key, answers)));
        }

#endregion

#region IAuthListener

        public void OnLogIn(UiArea uiArea)
        {
        }

        public void OnSignUp(UiArea uiArea)
        {
        }

        public void OnLogOut()
        {
        }

        /// <summary>
        /// In-progress results are ignored. Any other result moves the state machine with the new
        /// user, on the dispatcher.
        /// </summary>
        public void OnIdentityChanged(AuthResult result, AuthIntent authIntent)
        {
            _dispatcher.InvokeAsync(() =>
            {
                if (result.AuthStatus != AuthStatus.InProgress)
                {
                    _stateMachine.Transition(x => x.OnIdentityChanged(result.UserInfo));
                }
            });
        }

        public void OnBeforeIdentityChanged()
        {
        }

        public void OnStartOnboarding()
        {
        }

#endregion

#region IPremiumControllerListener
        /// <summary>
        /// Passes the upgrade outcome to the current state on the dispatcher.
        /// PersonalizedPlansState, for one, moves forward on success.
        /// </summary>
        public void OnPremiumUpgradeFinished(bool isPremium)
        {
            _dispatcher.InvokeAsync(() =>
            {
                _stateMachine.Transition(state => state.OnPremiumUpgrade(isPremium));
            });
        }
#endregion
    }
}
