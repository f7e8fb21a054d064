/*
 * Answers user-account requests from the web view under the host.userAccount target and pushes
 * user-info updates back to it. GetInfo builds the SDK user record from cached user and
 * institution data plus the dialect settings fixed at construction. Subscribing attaches handlers
 * to the auth manager and the auth history tracker and immediately sends one update. That update
 * is a signed-out description for an anonymous user, or the current signed-in info otherwise.
 * Later successful identity changes refresh the cache and push signed-in info, while recognized
 * history changes push a signed-out record. Unsubscribing or disposing detaches both handlers.
 */
using System;
using System.Threading.Tasks;

using Elvera.Common.Batteries.Events;
using Elvera.Common.Logging;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Desktop.WebView.Move.Broker;
using Elvera.Gos.Sdk;
using Elvera.Services.Auth.Data;
using Elvera.Services.Auth.Interfaces;
using Elvera.Services.OAuth2.Data;
using Elvera.Utils.Disposable;

using LanguageExt;

namespace Elvera.Desktop.WebView.GosHandlers;

using static Elvera.Gos.Sdk.GOSUserAccountTypes;
using static Elvera.Gos.Sdk.GOSUserAccountEventsTypes;

public class UserAccountGosHandler :
    AbstractGosHandler,
    IDisposable,
    IGOSUserAccount
{
    private static readonly ILogger _logger = LoggingManager.GetLogger<UserAccountGosHandler>();

    public const string ProtocolVersion = "1.0.6";
    private const string _protocolActionPrefix = "host.userAccount";

    private readonly CompositeDisposableX _disposeBag = new();
    private readonly IGOSUserAccountEvents _gosEventSender;
    /// <summary>
    /// The dialect is fixed for the handler's lifetime. SetDialect only raises an event, so every
    /// record built here still carries the dialect given at construction.
    /// </summary>
    private readonly string _dialect;
    private readonly bool _isDialectLockedByInstitution;
    private readonly IAuthHistoryTracker _authHistoryTracker;
    private readonly IAuthManager _authManager;

    /// <summary>
    /// Both fields start from the auth manager's current values and are replaced only when an
    /// identity change succeeds.
    /// </summary>
    private Elvera.Services.Auth.Data.UserInfo _userInfo;
    private Option<Elvera.Services.Auth.Data.InstitutionInfo> _institutionInfo;
    private readonly object _userInfoSubscriptionLock = new();
    /// <summary>
    /// Records whether both identity handlers are attached, so a repeated subscribe or unsubscribe
    /// neither doubles nor removes handlers twice.
    /// </summary>
    private bool _userInfoRequested;

    /// <summary>
    /// Raised synchronously with the dialect requested by the web view. An exception thrown by a
    /// subscriber comes back to the caller as a faulted task.
    /// </summary>
    public event Event<string> ReceiveSetDialectFromWebViewEvent;

    public UserAccountGosHandler(IGOSUserAccountEvents gosEventSender,
                                 Option<GOSObjectBroker> maybeObjectBroker,
                                 IAuthManager authManager,
                                 string dialect,
                                 bool isDialectLockedByInstitution,
                                 IAuthHistoryTracker authHistoryTracker)
    {
        _gosEventSender = gosEventSender;
        _authManager = authManager;
        _userInfo = _authManager.UserInfo;
        _institutionInfo = _authManager.InstitutionInfo;
        _dialect = dialect;
        _isDialectLockedByInstitution = isDialectLockedByInstitution;
        _authHistoryTracker = authHistoryTracker;

        maybeObjectBroker.Iter(objectBroker =>
        {
            // The registration is kept in the dispose bag, so Dispose unregisters the handler.
            _disposeBag.Add(objectBroker.RegisterHandlerForTarget(_protocolActionPrefix, new GOSUserAccountService(this)));
        });
    }

    public void Dispose()
    {
        // The identity handlers are detached first, so auth events raised after disposal no longer
        // reach this handler.
        UnsubscribeFromUserInfoChanges();
        _disposeBag.Dispose();
    }

    public Task<UserInfo> GetInfo(GOSNothing request)
    {
        try
        {
            // int.Parse throws on an institution id that is not numeric, and the catch below turns
            // that into a faulted task. voxEnabled is always sent as None.
            var institutionInfo = Option<InstitutionInfo>.None;
            _institutionInfo.Iter(info =>
            {
                institutionInfo = new InstitutionInfo(
                    int.Parse(info.Id),
                    info.CompanyName,
                    info.LogoUrl.Map(url => url.ToString()),
                    voxEnabled: Option<bool>.None,
                    styleGuideEnabled: info.StyleGuideEnabled);
            });

            // Identity fields come from the cached user, while the dialect and its lock flag come
            // from construction.
            var userInfo = new UserInfo(
                _userInfo.Id,
                _userInfo.Email,
                _userInfo.IsPremium,
                _dialect,
                _isDialectLockedByInstitution,
                institutionInfo);

            return Task.FromResult(userInfo);
        }
        catch (Exception ex)
        {
            _logger.Warn(ex, "Unable to retrieve UserInfo");
            // The error is returned as a faulted task rather than thrown, so the web view sees it
            // as a failed request.
            return Task.FromException<UserInfo>(ex);
        }
    }

    public Task<GOSNothing> SetDialect(SetDialectRequest request)
    {
        try
        {
            ReceiveSetDialectFromWebViewEvent?.Invoke(request.Dialect);
            return Task.FromResult(GOSNothing.Nothing);
        }
        catch (Exception ex)
        {
            return Task.FromException<GOSNothing>(ex);
        }
    }

    public Task<GOSNothing> SubscribeToUserInfoChanged(GOSNothing request)
    {
        try
        {
            // The handlers are attached before the initial update is sent.
            SubscribeToUserInfoChanges();

            // The initial update goes out at once. An anonymous user is treated as if the history
            // tracker had recognized them. Otherwise a success result is built from the auth
            // manager's current state and handled as a TokenRefresh.
            if (_userInfo.IsAnonymous)
            {
                OnAuthHistoryTrackerIdentityChanged(IdentityChange.Recognized);
            }
            else
            {
                OnAuthManagerIdentityChanged(
                    new AuthResult(
                        AuthStatus.Success,
                        _authManager.UserInfo,
                        _authManager.InstitutionInfo,
                        _authManager.ManagedModeOrganizationInfo,
                        _authManager.AuthorizationType,
                        _authManager.AuthStatusReason),
                    AuthIntent.TokenRefresh);
            }

            return Task.FromResult(GOSNothing.Nothing);
        }
        catch (Exception ex)
        {
            _logger.Warn(ex, "Unable to subscribe to UserInfo changes");
            // The original exception is logged, but only its message reaches the caller, inside a
            // new exception.
            return Task.FromException<GOSNothing>(new Exception($"Unable to subscribe to UserInfo changes: {ex.Message}"));
        }
    }

    public Task<GOSNothing> UnsubscribeToUserInfoChanged(GOSNothing request)
    {
        try
        {
            UnsubscribeFromUserInfoChanges();
            return Task.FromResult(GOSNothing.Nothing);
        }
        catch (Exception ex)
        {
            _logger.Warn(ex, "Unable to unsubscribe from UserInfo changes");
            return Task.FromException<GOSNothing>(new Exception($"Unable to unsubscribe from UserInfo changes: {ex.Message}"));
        }
    }

    private void SubscribeToUserInfoChanges()
    {
        // Returns early when the handlers are already attached, so a second subscribe adds no
        // second pair.
        if (_userInfoRequested)
        {
            return;
        }

        lock (_userInfoSubscriptionLock)
        {
            _authManager.IdentityChanged += OnAuthManagerIdentityChanged;
            _authHistoryTracker.IdentityChanged += OnAuthHistoryTrackerIdentityChanged;
            _userInfoRequested = true;
        }
    }

    private void UnsubscribeFromUserInfoChanges()
    {
        if (!_userInfoRequested)
        {
            return;
        }

        lock (_userInfoSubscriptionLock)
        {
            _authManager.IdentityChanged -= OnAuthManagerIdentityChanged;
            _authHistoryTracker.IdentityChanged -= OnAuthHistoryTrackerIdentityChanged;
            _userInfoRequested = false;
        }
    }

    private void OnAuthHistoryTrackerIdentityChanged(IdentityChange identityChange)
    {
        // Only a Recognized change produces an update; every other change is ignored.
        if (identityChange != IdentityChange.Recognized)
        {
            return;
        }

        // EDU, K12, NGO and GOV map to their own types, and null means no institution type. Any
        // other string counts as Business, so "XYZ" becomes Business.
        var maybeLastInstitutionType = _authHistoryTracker.LastOrganizationType switch
        {
            "EDU" => Option<InstitutionType>.Some(InstitutionType.Edu),
            "K12" => Option<InstitutionType>.Some(InstitutionType.K12),
            "NGO" => Option<InstitutionType>.Some(InstitutionType.Ngo),
            "GOV" => Option<InstitutionType>.Some(InstitutionType.Gov),
            null => Option<InstitutionType>.None,
            _ => Option<InstitutionType>.Some(InstitutionType.Business),
        };

        // Premium takes precedence over institution: a past user who was both is reported as
        // Premium, and one who was neither is reported as Free.
        var lastSignedInUser = UserKind.Free;
        if (_authHistoryTracker.WasPremium)
        {
            lastSignedInUser = UserKind.Premium;
        }
        else if (_authHistoryTracker.WasInstitution)
        {
            lastSignedInUser = UserKind.Institution;
        }

        OnUserInfoChanged(
            signedOutUser: new SignedOutUser(lastSignedInUser, maybeLastInstitutionType));
    }

    private void OnAuthManagerIdentityChanged(AuthResult authResult, AuthIntent authIntent)
    {
        // Any result other than Success is ignored, leaving the cached info unchanged and sending
        // nothing.
        if (authResult.AuthStatus != AuthStatus.Success)
        {
            return;
        }

        // The cache is replaced before the record is built, so later GetInfo calls return this
        // identity.
        _userInfo = authResult.UserInfo;
        _institutionInfo = authResult.InstitutionInfo;
        var institutionInfo = Option<InstitutionInfo>.None;
        _institutionInfo.Iter(info =>
        {
            institutionInfo = new InstitutionInfo(int.Parse(info.Id),
                                                  info.CompanyName,
                                                  info.LogoUrl.Map(url => url.ToString()),
                                                  voxEnabled: Option<bool>.None,
                                                  styleGuideEnabled: info.StyleGuideEnabled
            );
        });
        var userInfo = new UserInfo(_userInfo.Id,
                                    _userInfo.Email,
                                    _userInfo.IsPremium,
                                    _dialect,
                                    _isDialectLockedByInstitution,
                                    institutionInfo);
        OnUserInfoChanged(userInfo: userInfo);
    }

    private void OnUserInfoChanged(UserInfo? userInfo = null, SignedOutUser? signedOutUser = null)
    {
        // Each caller supplies exactly one of the two arguments, and a null argument becomes None
        // in the update.
        var userInfoUpdate = new UserInfoUpdate(
            userInfo is null ? Option<UserInfo>.None : userInfo,
            signedOutUser is null ? Option<SignedOutUser>.None : signedOutUser
        );

        // The send is not awaited; a fault is only logged through the base class helper.
        _gosEventSender.UserInfoChanged(userInfoUpdate)
                       .ContinueWith(t => LogGosSendingError(
                                         "Error encountered after sending applet.userAccount.userInfoChanged",
                                         "applet.userAccount.userInfoChanged",
                                         t),
                                     TaskContinuationOptions.OnlyOnFaulted);
    }

    protected override ILogger Logger => _logger;
}
