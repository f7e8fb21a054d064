/*
 * Backs the mini hub panel by turning the auth manager's sign-in state, the signed-out provider's
 * reason, the current brand and the passport entitlement into header, description and button texts
 * and visibility flags for binding. Most of these are computed on each read, so the class raises
 * change notifications itself: ChangeIdentity after an identity change, OnBrandChanged after a
 * brand switch and OnFeatureAvailabilityChanged after a feature flag flips. Entitlement is fetched
 * asynchronously through the task runner and stored in the Pro, Plus and enterprise flags. The
 * feature handler and the brand subscription are both held in a dispose bag that Dispose releases.
 */
using System;
using System.Windows.Input;
using Elvera.Branding;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Parallel.Tasks;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Desktop.Attachment.Settings;
using Elvera.Desktop.Attachment.Utils;
using Elvera.Desktop.Features;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.UI.Onboarding.Properties;
using Elvera.Services.Auth.Data;
using Elvera.Services.Auth.Interfaces;
using Elvera.Services.ElveraBusiness.Abstractions.Passport;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Utils;
using Elvera.Utils.Disposable;
using LanguageExt;
using LanguageExt.Common;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
    public class MiniHubViewModel: ViewModelBase, IDisposable
    {
        /// <summary>
        /// WPF pack-style path prefix for images compiled into the onboarding assembly;
        /// GButtonImageSource appends a file name to it.
        /// </summary>
        private const string ResourceImgRoot = "/Elvera.Desktop.UI.Onboarding;component/Resources/";

        private readonly ITaskRunner _taskRunner;
        private readonly IBrandingChangeNotifier _brandingChangeNotifier;
        private readonly IWebHelper _webHelper;
        private readonly IAuthManager _authManager;
        private readonly IBusinessMetricTracker _businessMetricTracker;
        private readonly IEnterpriseSecuritySettingsProvider _enterpriseSecuritySettingsProvider;
        private readonly ISignedOutStateProvider _signedOutStateProvider;
        private readonly IPassportManager _passportManager;
        private readonly IFeatureAvailabilityProvider _featureAvailabilityProvider;

        private ICommand _signUpCommand;
        private ICommand _logInCommand;
        private ICommand _whereWorksCommand;
        private ICommand _openNewDocumentCommand;
        private ICommand _openSettingsCommand;

        /// <summary>
        /// Backing for IsLoading; ChangeIdentity resets it to false.
        /// </summary>
        private bool _loading;
        /// <summary>
        /// UpdateEntitlement sets this and the next two flags from a single entitlement value, so
        /// after each of its runs at most one of the three is true.
        /// </summary>
        private bool _isProfessional;
        private bool _isPlus;
        private bool _isUserEnterprise;

        /// <summary>
        /// Holds the teardown for both subscriptions made in the constructor; Dispose disposes it.
        /// </summary>
        private readonly DisposeBag _disposeBag = DisposeBag.Empty;

        public MiniHubViewModel(
            IWebHelper webHelper,
            IAuthManager authManager,
            IBusinessMetricTracker businessMetricTracker,
            IEnterpriseSecuritySettingsProvider enterpriseSecuritySettingsProvider,
            ISignedOutStateProvider signedOutStateProvider,
            IPassportManager passportManager,
            IFeatureAvailabilityProvider featureAvailabilityProvider,
            ITaskRunner taskRunner,
            IBrandingChangeNotifier brandingChangeNotifier,
            Option<double> dpiScaling)
        {
            _webHelper = webHelper;
            _authManager = authManager;
            _businessMetricTracker = businessMetricTracker;
            _enterpriseSecuritySettingsProvider = enterpriseSecuritySettingsProvider;
            _signedOutStateProvider = signedOutStateProvider;
            _passportManager = passportManager;
            _featureAvailabilityProvider = featureAvailabilityProvider;
            _taskRunner = taskRunner;
            _brandingChangeNotifier = brandingChangeNotifier;

            // Picks the double-resolution image only when a scaling value is present and at least
            // 150: 150 or 175 selects the @2x file, while 125 or None selects the standard one.
            // The choice is fixed at construction.
            GButtonImageSource = dpiScaling.IsSome && dpiScaling >= 150f
                ? $"{ResourceImgRoot}MiniHubImageGbutton@2x.png"
                : $"{ResourceImgRoot}MiniHubImageGbutton.png";

            // The feature event is hooked by hand, so a matching unhook is wrapped in a disposable
            // and put in the bag; without it, Dispose would leave the provider's event holding a
            // reference to this view model.
            _featureAvailabilityProvider.FeatureChanged += OnFeatureAvailabilityChanged;
            _disposeBag.Add(Disposable.Create(
                    () =>
                    {
                        _featureAvailabilityProvider.FeatureChanged -= OnFeatureAvailabilityChanged;
                    }));

            // The disposable returned by the brand subscription goes into the same bag, so one
            // Dispose call ends both subscriptions.
            _disposeBag.Add(_brandingChangeNotifier.BrandChanged.SubscribeX(OnBrandChanged));
        }

        /// <summary>
        /// Raised by OpenSettings; with no subscriber, the click only records the metric.
        /// </summary>
        public event Event OnOpenSettingsWindow;

        public bool IsUserSignedIn => _authManager.AuthStatus == AuthStatus.SignedIn;

        /// <summary>
        /// This and IsUserBusiness treat an anonymous user as neither premium nor business,
        /// whatever the other user info flags hold.
        /// </summary>
        public bool IsUserPremium => !_authManager.UserInfo.IsAnonymous && _authManager.UserInfo.IsPremium;

        public bool IsUserBusiness => !_authManager.UserInfo.IsAnonymous && _authManager.UserInfo.IsInstitution;

        public bool IsSuperhumanGo => _brandingChangeNotifier.CurrentBrand.Identity == BrandIdentity.Superhuman;

        public bool IsPlus
        {
            get => _isPlus;
            set
            {
                _isPlus = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsProfessional
        {
            get => _isProfessional;
            set
            {
                _isProfessional = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsUserEnterprise
        {
            get => _isUserEnterprise;
            private set => SetProperty(ref _isUserEnterprise, value);
        }

        /// <summary>
        /// False when the user is not business or when no institution info is present; otherwise
        /// the institution's educational flag decides.
        /// </summary>
        public bool IsUserEducational =>
            IsUserBusiness
            && _authManager.InstitutionInfo
                .Map(x => x.IsEducational)
                .IfNone(false);

        /// <summary>
        /// Users who are not business can always open a new document; business users can only when
        /// the enterprise settings do not disable documents.
        /// </summary>
        public bool IsNewDocumentAllowed => !IsUserBusiness || !_enterpriseSecuritySettingsProvider.DocsDisabled;

        /// <summary>
        /// Each of these five flags compares the provider's signed-out reason against one
        /// AuthRequiredReason value; together they drive the headers, the description and
        /// ShowSignedOutFreePremiumState.
        /// </summary>
        public bool IsGBSignedOutStateEnabled => _signedOutStateProvider.ShowSignedOutStateReason == AuthRequiredReason.FeatureUnavailable;

        public bool IsProSignedOutStateEnabled => _signedOutStateProvider.ShowSignedOutStateReason == AuthRequiredReason.PremiumNotSet;

        public bool IsPlusSignedOutStateEnabled => _signedOutStateProvider.ShowSignedOutStateReason == AuthRequiredReason.UnregisteredNotUMU;

        public bool IsFullySignedInStateEnabled => _signedOutStateProvider.ShowSignedOutStateReason == AuthRequiredReason.None;

        public bool IsEnterpriseSignedOutStateEnabled => _signedOutStateProvider.ShowSignedOutStateReason == AuthRequiredReason.UnregisteredEGS;

        /// <summary>
        /// The fallback signed-out view is true only when the user is not signed in and the reason
        /// matches none of the five values above. For example, a signed-out user with reason
        /// FeatureUnavailable gets false here and the business variant instead.
        /// </summary>
        public bool ShowSignedOutFreePremiumState =>
            !IsUserSignedIn
            && !IsGBSignedOutStateEnabled
            && !IsProSignedOutStateEnabled
            && !IsPlusSignedOutStateEnabled
            && !IsFullySignedInStateEnabled
            && !IsEnterpriseSignedOutStateEnabled;

        /// <summary>
        /// Needs both the feature flag and sign-in. Feature changes and identity changes raise a
        /// notification for it.
        /// </summary>
        public bool ActivateGhostProtocol => _featureAvailabilityProvider.IsGhostProtocolEnabled && IsUserSignedIn;

        /// <summary>
        /// A missing managed-mode organization info counts as not managed.
        /// </summary>
        public bool IsManagedMode => _authManager.ManagedModeOrganizationInfo?.IsManagedMode ?? false;

        public string MiniHubHeaderRow1
        {
            get
            {
                // All four signed-out reasons share one first header row. Otherwise a None reason
                // selects the fully signed-in row and any other reason selects the default row,
                // both filled with the current product name.
                if (IsGBSignedOutStateEnabled || IsProSignedOutStateEnabled || IsPlusSignedOutStateEnabled || IsEnterpriseSignedOutStateEnabled)
                {
                    return Resources.MiniHub_Header_GBSignedOut_Row1;
                }

                return IsFullySignedInStateEnabled ? string.Format(Resources.MiniHub_Header_FullySignedIn_Row1, _brandingChangeNotifier.CurrentBrand.ProductName) : string.Format(Resources.MiniHub_Header_Row1, _brandingChangeNotifier.CurrentBrand.ProductName);
            }
        }

        public string MiniHubHeaderRow2 {
            get
            {
                // The same four reasons share a signed-out second row, which, unlike row 1,
                // carries the product name; the fully signed-in and default second rows are plain
                // resources.
                if (IsProSignedOutStateEnabled || IsPlusSignedOutStateEnabled || IsEnterpriseSignedOutStateEnabled || IsGBSignedOutStateEnabled)
                {
                    return string.Format(Resources.MiniHub_Header_SignedOut_Row2, _brandingChangeNotifier.CurrentBrand.ProductName);
                }

                return IsFullySignedInStateEnabled ? Resources.MiniHub_Header_FullySignedIn_Row2 : Resources.MiniHub_Header_Row2;
            }
        }

        public string MiniHubDescription
        {
            get
            {
                // Signed-in state is checked first, so a signed-in user gets the brand-specific
                // signed-in text whatever reason the provider reports; the reason checks apply
                // only to signed-out users.
                if (IsUserSignedIn)
                {
                    return IsSuperhumanGo ? Resources.MiniHub_SignedIn_SuperhumanGo_Description : Resources.MiniHub_SignedIn_Elvera_Description;
                }

                if (IsProSignedOutStateEnabled)
                {
                    return Resources.MiniHub_ProSignedOut_Description;
                }

                if (IsPlusSignedOutStateEnabled)
                {
                    return Resources.MiniHub_PlusSignedOut_Description;
                }

                if (IsEnterpriseSignedOutStateEnabled)
                {
                    return Resources.MiniHub_EnterpriseSignedOut_Description;
                }

                if (IsGBSignedOutStateEnabled)
                {
                    return Resources.MiniHub_GBSignedOut_Description;
                }

                if (IsFullySignedInStateEnabled)
                {
                    return string.Format(Resources.MiniHub_FullySignedIn_Description, _brandingChangeNotifier.CurrentBrand.ProductName);
                }

                // No reason matched, so the text depends only on whether IsSuperhumanGo holds.
                return IsSuperhumanGo ? Resources.MiniHub_SignedOut_SuperhumanGo_Description : Resources.MiniHub_SignedOut_Elvera_Description;
            }
        }

        /// <summary>
        /// These brand-filled texts are recomputed on each read; OnBrandChanged raises
        /// notifications so bound views re-read them.
        /// </summary>
        public string WhereWorksButtonText => string.Format(Resources.MiniHub_Button_Where_Works, _brandingChangeNotifier.CurrentBrand.ProductName);

        public string GhostProtocolHeader => string.Format(Resources.MiniHub_Header_GhostProtocol, _brandingChangeNotifier.CurrentBrand.ProductName);

        public string GhostProtocolDescriptionRow1 => string.Format(Resources.MiniHub_SignedIn_GhostProtocol_Description_Row1, _brandingChangeNotifier.CurrentBrand.ProductName);

        public string GhostProtocolDescriptionRow2 => string.Format(Resources.MiniHub_SignedIn_GhostProtocol_Description_Row2, _brandingChangeNotifier.CurrentBrand.ProductName);

        public string SignInToButtonText => string.Format(Resources.MiniHub_SignIn_Button, _brandingChangeNotifier.CurrentBrand.ProductName);

        public string SignInToBusinessButtonText => Resources.MiniHub_GB_SignIn_Button;

        public string SignInToEnterpriseButtonText => Resources.MiniHub_Enterprise_SignIn_Button;

        public string SignInToProButtonText => Resources.MiniHub_Pro_SignIn_Button;

        public string SignInToPlusButtonText => Resources.MiniHub_Plus_SignIn_Button;

        public bool IsLoading
        {
            get => _loading;
            set
            {
                _loading = value;
                NotifyPropertyChanged();
            }
        }

        public ICommand SignUpCommand => GetCommand(ref _signUpCommand, SignUpCommandExecute);

        public ICommand LogInCommand => GetCommand(ref _logInCommand, LogInCommandExecute);

        public ICommand WhereWorksCommand => GetCommand(ref _whereWorksCommand, WhereWorksExecute);

        public ICommand OpenNewDocumentCommand => GetCommand(ref _openNewDocumentCommand, OpenNewDocument);

        public ICommand OpenSettingsCommand => GetCommand(ref _openSettingsCommand, OpenSettings);

        public string GButtonImageSource { get; }

        /// <summary>
        /// Call this after the sign-in identity changes: the listed getters read the auth manager
        /// and signed-out provider live, so without these notifications bindings would keep stale
        /// values. It ends by refetching entitlement with identityChanged set to true.
        /// </summary>
        public void ChangeIdentity()
        {
            IsLoading = false;
            NotifyPropertyChanged(nameof(IsUserSignedIn));
            NotifyPropertyChanged(nameof(IsUserPremium));
            NotifyPropertyChanged(nameof(IsUserBusiness));
            NotifyPropertyChanged(nameof(IsUserEducational));
            NotifyPropertyChanged(nameof(IsNewDocumentAllowed));
            NotifyPropertyChanged(nameof(ShowSignedOutFreePremiumState));
            NotifyPropertyChanged(nameof(IsGBSignedOutStateEnabled));
            NotifyPropertyChanged(nameof(IsProSignedOutStateEnabled));
            NotifyPropertyChanged(nameof(IsPlusSignedOutStateEnabled));
            NotifyPropertyChanged(nameof(IsFullySignedInStateEnabled));
            NotifyPropertyChanged(nameof(IsEnterpriseSignedOutStateEnabled));
            NotifyPropertyChanged(nameof(MiniHubDescription));
            NotifyPropertyChanged(nameof(MiniHubHeaderRow1));
            NotifyPropertyChanged(nameof(MiniHubHeaderRow2));
            NotifyPropertyChanged(nameof(ActivateGhostProtocol));
            UpdateEntitlement(true);
        }

        /// <summary>
        /// Refreshes entitlement without flagging an identity change; ChangeIdentity uses the
        /// private overload with true.
        /// </summary>
        public void UpdateEntitlement() => UpdateEntitlement(false);

        public void Dispose() => _disposeBag.Dispose();

        private void UpdateEntitlement(bool identityChanged)
        {
            // The fetch runs through the task runner. Any exception from GetEntitlement is caught
            // by TryAsync and becomes Entitlement.None, which sets all three flags to false rather
            // than leaving the old values.
            _taskRunner.Run(async () =>
            {
                var entitlement = await TryAsync(async () =>
                {
                    return await _passportManager.GetEntitlement(identityChanged);
                }).IfFail(Entitlement.None);

                // Each flag compares against one value: a Plus entitlement, for example, gives
                // IsPlus true and the other two false.
                IsProfessional = entitlement == Entitlement.Pro;
                IsPlus = entitlement == Entitlement.Plus;
                IsUserEnterprise = entitlement == Entitlement.Enterprise;
            });
        }

        /// <summary>
        /// Both auth handlers tag their request with UiArea.MiniHub as the origin of the action.
        /// </summary>
        private async void LogInCommandExecute() => await _authManager.LogInAsync(UiArea.MiniHub, false, false, "");

        private async void SignUpCommandExecute() => await _authManager.SignUpAsync(UiArea.MiniHub);

        /// <summary>
        /// Each click handler performs its action first and then reports the matching
        /// HubClickAction to the metric tracker.
        /// </summary>
        private void WhereWorksExecute()
        {
            _webHelper.OpenUrlInBrowser(Resources.MiniHub_Hyperlink_Where_Works);
            _businessMetricTracker.HubClick(HubClickAction.LearnMoreClick);
        }

        private void OpenNewDocument()
        {
            _webHelper.OpenUrlInBrowser(Resources.MiniHub_Hyperlink_NewDocument);
            _businessMetricTracker.HubClick(HubClickAction.NewDocumentClick);
        }

        private void OpenSettings()
        {
            // Opening the settings window is left to whoever subscribed to OnOpenSettingsWindow;
            // the null-conditional call makes it a no-op when nobody has.
            OnOpenSettingsWindow?.Invoke();
            _businessMetricTracker.HubClick(HubClickAction.SettingsClick);
        }

        /// <summary>
        /// Only ActivateGhostProtocol reads the feature provider, so it is the one property
        /// refreshed here.
        /// </summary>
        private void OnFeatureAvailabilityChanged()
        {
            NotifyPropertyChanged(nameof(ActivateGhostProtocol));
        }

        /// <summary>
        /// Refreshes IsSuperhumanGo and every text built from the current brand. The brand argument
        /// is not read, since the getters fetch the current brand themselves.
        /// </summary>
        private void OnBrandChanged(IBrand obj)
        {
            NotifyPropertyChanged(nameof(IsSuperhumanGo));
            NotifyPropertyChanged(nameof(MiniHubDescription));
            NotifyPropertyChanged(nameof(MiniHubHeaderRow1));
            NotifyPropertyChanged(nameof(MiniHubHeaderRow2));
            NotifyPropertyChanged(nameof(WhereWorksButtonText));
            NotifyPropertyChanged(nameof(GhostProtocolHeader));
            NotifyPropertyChanged(nameof(GhostProtocolDescriptionRow1));
            NotifyPropertyChanged(nameof(GhostProtocolDescriptionRow2));
            NotifyPropertyChanged(nameof(SignInToButtonText));
            NotifyPropertyChanged(nameof(SignInToBusinessButtonText));
            NotifyPropertyChanged(nameof(SignInToEnterpriseButtonText));
            NotifyPropertyChanged(nameof(SignInToProButtonText));
            NotifyPropertyChanged(nameof(SignInToPlusButtonText));
        }
    }
}
