/*
 * Holds the state of the settings window view model, split across partial class declarations: the
 * services it calls, plain mutable flags, and ObservableAsPropertyHelper fields. Under ReactiveUI,
 * each such helper holds the latest value of an observable and exposes it as a read-only property.
 * Because the helpers and services are readonly, they can only be assigned in a constructor or
 * initializer, and any later change has to come through their source observables.
 */
#region

using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.Diagnostics;
using Elvera.AddIn.Model;
using Elvera.AddIn.UI.Resources;
using Elvera.AddIn.Utils.WinApiUtils;
using Elvera.Api;
using Elvera.Auth;
using Elvera.Logging;
using Elvera.Tracking;
using ReactiveUI;

#pragma warning disable RCS1046
#pragma warning disable CS4014

#endregion

namespace Elvera.AddIn.UI.ViewModel
{
    /// <summary>
    ///     Settings window view model
    /// </summary>
    public partial class SettingsViewModel : ReactiveObject, ISettingsViewModel
    {
        /// <summary>
        /// Disposing a CompositeDisposable disposes every subscription added to it in one call.
        /// Anything added after it has been disposed is disposed immediately.
        /// </summary>
        private readonly CompositeDisposable disposable;

        /// <summary>
        /// Until its source emits, an ObservableAsPropertyHelper with no initial value reports
        /// default(T), which is null for string fields like this one.
        /// </summary>
        private readonly ObservableAsPropertyHelper<string> enterpriseManagedBy;

        private readonly ObservableAsPropertyHelper<string> enterpriseManagedSsoId;

        /// <summary>
        /// Unlike the helpers, this flag and the other non-readonly bools can be reassigned at any
        /// time after construction.
        /// </summary>
        private bool alreadyUpToDate;
        private readonly ObservableAsPropertyHelper<bool> noAccountData;
        private readonly ObservableAsPropertyHelper<bool> webErrorOnConnecting;
        private readonly ObservableAsPropertyHelper<string> lastLoginError;
        private readonly ObservableAsPropertyHelper<bool> isAuthProxyAuthenticationError;
        private readonly ObservableAsPropertyHelper<bool> isIE11UpgradeError;
        private readonly ObservableAsPropertyHelper<string> userNameProfile;
        /// <summary>
        /// The three update capability helpers are separate fields, so each one can follow its own
        /// observable condition.
        /// </summary>
        private readonly ObservableAsPropertyHelper<bool> canDownloadUpdate;
        private readonly ObservableAsPropertyHelper<bool> canInstallUpdate;
        private readonly ObservableAsPropertyHelper<bool> canCheckForUpdate;
        private readonly IDialogService dialogService;

        private readonly IDiagnosticHelper diagnosticHelper;
        private readonly ILogExtractor logExtractor;
        private readonly IAppSettings appSettings;
        private readonly IAddInVersionProvider addInVersionProvider;
        private readonly IWinApi winApi;
        private readonly IUserSettings userSettings;
        private readonly IUpdateService updateService;
        private readonly TrackingClient tracking;
        /// <summary>
        /// The Rx scheduler decides on which thread or context the work queued on it runs.
        /// </summary>
        private readonly IScheduler dispatcherScheduler;
        private readonly IOfficeApplicationInfo hostApplication;
        private readonly IAddInApplication addInApplication;
        private readonly OfficeApplicationType applicationType;

        /// <summary>
        /// Being plain fields, isDirty and isBusy only change when code assigns them.
        /// </summary>
        private bool isDirty;

        private bool isBusy;

        /// <summary>
        /// These flags each record one stage of checking for, downloading, installing or waiting
        /// for an update.
        /// </summary>
        private bool hasCheckedForUpdates;
        private bool downloadingUpdates;
        private bool installingUpdates;
        private bool installedUpdates;
        private bool isWaitingForUpdate;
        private bool isUsingProxyCredentials;

        private readonly ObservableAsPropertyHelper<bool> disableAutoFeatures;
        private readonly ObservableAsPropertyHelper<bool> allowBackgroundChecking;
        private readonly ObservableAsPropertyHelper<bool> enableElveraByDefault;
        private readonly ObservableAsPropertyHelper<string> enableElveraByDefaultExplanation;
        private readonly ObservableAsPropertyHelper<string> allowBackgroundCheckingExplanation;
        private readonly ObservableAsPropertyHelper<bool> loggingIn;
        /// <summary>
        /// This helper reports null until its source emits a profile.
        /// </summary>
        private readonly ObservableAsPropertyHelper<IUserProfile> loggedInProfile;
        private readonly ObservableAsPropertyHelper<IUserFeatures> userFeatures;
        private readonly ObservableAsPropertyHelper<bool> isLoggedIn;
        private readonly ObservableAsPropertyHelper<bool> isLastUserFreemium;
        private readonly ObservableAsPropertyHelper<bool> isLastUserBusiness;
        private readonly ObservableAsPropertyHelper<bool> isLastUserMutedAlertsEnabled;
        private readonly ObservableAsPropertyHelper<bool> isLastUserToneDetectorEnabled;
        /// <summary>
        /// Until its first value arrives, this helper reports the zero value of VoxStateType.
        /// </summary>
        private readonly ObservableAsPropertyHelper<VoxStateType> lastUserVoxState;
        private readonly ObservableAsPropertyHelper<bool> hasActiveSubscription;
        private readonly ObservableAsPropertyHelper<bool> isLoggedInAndNotFreebie;
        private readonly ObservableAsPropertyHelper<bool> isStrictUpdate;
        private readonly ObservableAsPropertyHelper<bool> canCheckForSilentUpdate;
        /// <summary>
        /// These two settings are mutable bools rather than helpers, so they can be set directly.
        /// </summary>
        private bool isForceOAuthEnabled;
        private bool isUserLogsEnabled;

        private readonly ObservableAsPropertyHelper<bool> showProxySettingsOnAboutWindow;
    }
}
