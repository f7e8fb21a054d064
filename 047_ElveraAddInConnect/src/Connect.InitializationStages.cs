/*
 * Sets up and finishes startup of the add-in's Connect object. InitializeDependencyRoots attaches
 * Ninject-backed factories to every popup window and core service, so no object is resolved until
 * it is first used, and returns the tracking client's Lazy. FinalizeInitialization runs under a
 * lock and an IsInitialized check. It connects host events, forces the heavy services to resolve,
 * marks startup complete and raises a synthetic document-open event. StageComplete records the
 * ribbon and startup stages and signals ribbonInvalidation for each. SetDefaultCulture writes
 * CultureInfo's non-public static default-culture fields by reflection.
 */
using Extensibility;
using Elvera.AddIn.Connect.ActiveX;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Model;
using Elvera.AddIn.UI;
using Elvera.AddIn.UI.View;
using Elvera.AddIn.UI.View.Helpers;
using Elvera.AddIn.UI.View.Ribbon;
using Elvera.AddIn.UI.View.ViewsNew;
using Elvera.AddIn.UI.View.ViewsNew.ToneDetector;
using Elvera.AddIn.Utils;
using Elvera.Logging;
using Elvera.Tracking;
using Ninject;
using Ninject.Parameters;
using ReactiveUI;
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Reactive;
using System.Reactive.Subjects;
using System.Windows.Threading;

namespace Elvera.AddIn.Connect
{
  public partial class Connect : IDTExtensibility2, NetOffice.OfficeApi.IRibbonExtensibility, NetOffice.OfficeApi.ICustomTaskPaneConsumer, IDocumentEventsHandler
  {
    private Lazy<TrackingClient> InitializeDependencyRoots(IKernel diKernel)
    {
      // Each wrapper receives a factory rather than an instance, so the kernel resolves the window
      // only when the wrapper calls the delegate. The second argument is null for every window
      // except the unified sign-in window, which is given Connect.WpfApartment.
      this.goalsWindow = new WindowPopUpWrapper<GoalsWindow>(() => diKernel.Get<GoalsWindow>(Array.Empty<IParameter>()), null);
      this.settingsWindow = new WindowPopUpWrapper<SettingsWindowNew>(() => diKernel.Get<SettingsWindowNew>(Array.Empty<IParameter>()), null);
      this.proxySettingsWindow = new WindowPopUpWrapper<ProxySettingsWindowNew>(() => diKernel.Get<ProxySettingsWindowNew>(Array.Empty<IParameter>()), null);
      this.signInWindow = new WindowPopUpWrapper<SignInWindow>(() => diKernel.Get<SignInWindow>(Array.Empty<IParameter>()), null);
      this.unifiedSignInWindow = new WindowPopUpWrapper<UnifiedSignInWindow>(() => diKernel.Get<UnifiedSignInWindow>(Array.Empty<IParameter>()), Connect.WpfApartment);
      this.socialSignin = new WindowPopUpWrapper<SocialSigninWindow>(() => diKernel.Get<SocialSigninWindow>(Array.Empty<IParameter>()), null);
      this.welcomeWindow = new WindowPopUpWrapper<WelcomeWindow>(() => diKernel.Get<WelcomeWindow>(Array.Empty<IParameter>()), null);
      this.supportWindow = new WindowPopUpWrapper<SupportWindowNew>(() => diKernel.Get<SupportWindowNew>(Array.Empty<IParameter>()), null);
      this.proofitWindow = new WindowPopUpWrapper<ProofitMainWindow>(() => diKernel.Get<ProofitMainWindow>(Array.Empty<IParameter>()), null);
      this.proofitAgainWindow = new WindowPopUpWrapper<ProofitAgainWindow>(() => diKernel.Get<ProofitAgainWindow>(Array.Empty<IParameter>()), null);
      this.proofitReadyStatusWindow = new WindowPopUpWrapper<ProofitReadyStatusWindow>(() => diKernel.Get<ProofitReadyStatusWindow>(Array.Empty<IParameter>()), null);
      this.mutedAlertsWindow = new WindowPopUpWrapper<MutedAlertsWindow>(() => diKernel.Get<MutedAlertsWindow>(Array.Empty<IParameter>()), null);
      this.mutedAlertsZeroStateWindow = new WindowPopUpWrapper<MutedAlertsZeroStateWindow>(() => diKernel.Get<MutedAlertsZeroStateWindow>(Array.Empty<IParameter>()), null);
      this.toneDetectorWindow = new WindowPopUpWrapper<ToneDetectorWindow>(() => diKernel.Get<ToneDetectorWindow>(Array.Empty<IParameter>()), null);
      this.aboutWindow = new WindowPopUpWrapper<AboutWindowNew>(() => diKernel.Get<AboutWindowNew>(Array.Empty<IParameter>()), null);
      this.elveraTourWindow = new WindowPopUpWrapper<ElveraTourWindow>(() => diKernel.Get<ElveraTourWindow>(Array.Empty<IParameter>()), null);
      this.popupMessageWindow = new WindowPopUpWrapper<PopupMessageWindow>(() => diKernel.Get<PopupMessageWindow>(Array.Empty<IParameter>()), null);
      this.multipleDisplaysSettingsWindow = new WindowPopUpWrapper<MultipleDisplaysSettingsWindow>(() => diKernel.Get<MultipleDisplaysSettingsWindow>(Array.Empty<IParameter>()), null);
      this.addInApplication = new Lazy<IAddInApplication>(() => diKernel.Get<IAddInApplication>(Array.Empty<IParameter>()));
      // Besides resolving the view model, this factory subscribes to it. Because Lazy runs the
      // factory once, only one subscription is made, at the first access to Value.
      this.settingsViewModel = new Lazy<ISettingsViewModel>(() =>
      {
        ISettingsViewModel settingsViewModel = diKernel.Get<ISettingsViewModel>(Array.Empty<IParameter>());
        // The selector ignores the three observed values and returns Unit. A change to any one of
        // CanInstallUpdate, LoggedInProfile or EnableElveraByDefault therefore calls
        // InvalidateRibbon once.
        settingsViewModel.WhenAny<ISettingsViewModel, Unit, bool, IUserProfile, bool>((Expression<Func<ISettingsViewModel, bool>>) (x => x.CanInstallUpdate), (Expression<Func<ISettingsViewModel, IUserProfile>>) (x => x.LoggedInProfile), (Expression<Func<ISettingsViewModel, bool>>) (x => x.EnableElveraByDefault), (Func<IObservedChange<ISettingsViewModel, bool>, IObservedChange<ISettingsViewModel, IUserProfile>, IObservedChange<ISettingsViewModel, bool>, Unit>) ((_, __, ___) => Unit.Default)).Subscribe<Unit>((Action<Unit>) (_ => this.InvalidateRibbon()));
        return settingsViewModel;
      });
      this.ribbonIconHelper = new Lazy<RibbonIconHelper>(() => diKernel.Get<RibbonIconHelper>(Array.Empty<IParameter>()));
      this.dialogService = new Lazy<IDialogService>(() => diKernel.Get<IDialogService>(Array.Empty<IParameter>()));
      // The same Lazy is kept in the field and returned, so the caller and this class share one
      // tracking client.
      this.tracking = new Lazy<TrackingClient>(() => diKernel.Get<TrackingClient>(Array.Empty<IParameter>()));
      return this.tracking;
    }

    /// <summary>
    /// Reading Value makes the kernel build these objects now instead of at first UI use. The
    /// results are discarded; only the side effect of resolving matters.
    /// </summary>
    private void PreloadHeavyDependencies()
    {
      this.TryAndHaltOnError(() =>
      {
        IAddInApplication addInApplication = this.addInApplication.Value;
        ISettingsViewModel settingsViewModel = this.settingsViewModel.Value;
        // Dispatcher.Invoke blocks until the WpfApp getter has run on the dispatcher's thread.
        this.dispatcher.Invoke<UI.App>(() => Connect.Instance.WpfApp);
      });
    }

    private void FinalizeInitialization()
    {
      // The lock together with the IsInitialized check makes repeated or concurrent calls return
      // without doing anything once initialization has finished.
      lock (this.finishedSync)
      {
        if (this.IsInitialized)
          return;
        using (Connect.log.DebugTraceMethod())
        {
          this.TryAndHaltOnError(() =>
          {
            // Host events are connected and StartupComplete is recorded before the synthetic
            // document-open event is triggered.
            this.ConnectToHostEvents();
            this.PreloadHeavyDependencies();
            this.StageComplete(Connect.Stage.StartupComplete);
            this.TriggerFakeDocumentOpenEvent();
          });
        }
      }
    }

    /// <summary>
    /// Each known stage sets its own flag and pushes a Unit to ribbonInvalidation. Any other Stage
    /// value sets nothing. The debug message is logged only if IsInitialized is true after the flag
    /// is set.
    /// </summary>
    private void StageComplete(Connect.Stage stage)
    {
      switch (stage)
      {
        case Connect.Stage.RibbonMenu:
          this.ribbonInitialized = true;
          this.ribbonInvalidation.OnNext(Unit.Default);
          break;
        case Connect.Stage.StartupComplete:
          this.startupComplete = true;
          this.ribbonInvalidation.OnNext(Unit.Default);
          break;
      }
      if (!this.IsInitialized)
        return;
      Connect.log.Debug("Initialization completed.");
    }

    /// <summary>
    /// Both fields are looked up by name. If either lookup or assignment throws, the empty catch
    /// swallows the exception and the culture may be left unchanged. If the first call fails, the
    /// UI-culture field is not attempted.
    /// </summary>
    private void SetDefaultCulture(CultureInfo culture)
    {
      Type type = typeof (CultureInfo);
      try
      {
        type.InvokeMember("s_userDefaultCulture", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.SetField, null, culture, new object[1]
        {
          culture
        });
        type.InvokeMember("s_userDefaultUICulture", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.SetField, null, culture, new object[1]
        {
          culture
        });
      }
      catch
      {
      }
    }
  }
}
