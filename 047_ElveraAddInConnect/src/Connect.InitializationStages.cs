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
      this.goalsWindow = new WindowPopUpWrapper<GoalsWindow>((Func<GoalsWindow>) (() => diKernel.Get<GoalsWindow>((IParameter[]) Array.Empty<IParameter>())), (WpfApartment) null);
      this.settingsWindow = new WindowPopUpWrapper<SettingsWindowNew>((Func<SettingsWindowNew>) (() => diKernel.Get<SettingsWindowNew>((IParameter[]) Array.Empty<IParameter>())), (WpfApartment) null);
      this.proxySettingsWindow = new WindowPopUpWrapper<ProxySettingsWindowNew>((Func<ProxySettingsWindowNew>) (() => diKernel.Get<ProxySettingsWindowNew>((IParameter[]) Array.Empty<IParameter>())), (WpfApartment) null);
      this.signInWindow = new WindowPopUpWrapper<SignInWindow>((Func<SignInWindow>) (() => diKernel.Get<SignInWindow>((IParameter[]) Array.Empty<IParameter>())), (WpfApartment) null);
      this.unifiedSignInWindow = new WindowPopUpWrapper<UnifiedSignInWindow>((Func<UnifiedSignInWindow>) (() => diKernel.Get<UnifiedSignInWindow>((IParameter[]) Array.Empty<IParameter>())), Connect.WpfApartment);
      this.socialSignin = new WindowPopUpWrapper<SocialSigninWindow>((Func<SocialSigninWindow>) (() => diKernel.Get<SocialSigninWindow>((IParameter[]) Array.Empty<IParameter>())), (WpfApartment) null);
      this.welcomeWindow = new WindowPopUpWrapper<WelcomeWindow>((Func<WelcomeWindow>) (() => diKernel.Get<WelcomeWindow>((IParameter[]) Array.Empty<IParameter>())), (WpfApartment) null);
      this.supportWindow = new WindowPopUpWrapper<SupportWindowNew>((Func<SupportWindowNew>) (() => diKernel.Get<SupportWindowNew>((IParameter[]) Array.Empty<IParameter>())), (WpfApartment) null);
      this.proofitWindow = new WindowPopUpWrapper<ProofitMainWindow>((Func<ProofitMainWindow>) (() => diKernel.Get<ProofitMainWindow>((IParameter[]) Array.Empty<IParameter>())), (WpfApartment) null);
      this.proofitAgainWindow = new WindowPopUpWrapper<ProofitAgainWindow>((Func<ProofitAgainWindow>) (() => diKernel.Get<ProofitAgainWindow>((IParameter[]) Array.Empty<IParameter>())), (WpfApartment) null);
      this.proofitReadyStatusWindow = new WindowPopUpWrapper<ProofitReadyStatusWindow>((Func<ProofitReadyStatusWindow>) (() => diKernel.Get<ProofitReadyStatusWindow>((IParameter[]) Array.Empty<IParameter>())), (WpfApartment) null);
      this.mutedAlertsWindow = new WindowPopUpWrapper<MutedAlertsWindow>((Func<MutedAlertsWindow>) (() => diKernel.Get<MutedAlertsWindow>((IParameter[]) Array.Empty<IParameter>())), (WpfApartment) null);
      this.mutedAlertsZeroStateWindow = new WindowPopUpWrapper<MutedAlertsZeroStateWindow>((Func<MutedAlertsZeroStateWindow>) (() => diKernel.Get<MutedAlertsZeroStateWindow>((IParameter[]) Array.Empty<IParameter>())), (WpfApartment) null);
      this.toneDetectorWindow = new WindowPopUpWrapper<ToneDetectorWindow>((Func<ToneDetectorWindow>) (() => diKernel.Get<ToneDetectorWindow>((IParameter[]) Array.Empty<IParameter>())), (WpfApartment) null);
      this.aboutWindow = new WindowPopUpWrapper<AboutWindowNew>((Func<AboutWindowNew>) (() => diKernel.Get<AboutWindowNew>((IParameter[]) Array.Empty<IParameter>())), (WpfApartment) null);
      this.elveraTourWindow = new WindowPopUpWrapper<ElveraTourWindow>((Func<ElveraTourWindow>) (() => diKernel.Get<ElveraTourWindow>((IParameter[]) Array.Empty<IParameter>())), (WpfApartment) null);
      this.popupMessageWindow = new WindowPopUpWrapper<PopupMessageWindow>((Func<PopupMessageWindow>) (() => diKernel.Get<PopupMessageWindow>((IParameter[]) Array.Empty<IParameter>())), (WpfApartment) null);
      this.multipleDisplaysSettingsWindow = new WindowPopUpWrapper<MultipleDisplaysSettingsWindow>((Func<MultipleDisplaysSettingsWindow>) (() => diKernel.Get<MultipleDisplaysSettingsWindow>((IParameter[]) Array.Empty<IParameter>())), (WpfApartment) null);
      this.addInApplication = new Lazy<IAddInApplication>((Func<IAddInApplication>) (() => diKernel.Get<IAddInApplication>((IParameter[]) Array.Empty<IParameter>())));
      this.settingsViewModel = new Lazy<ISettingsViewModel>((Func<ISettingsViewModel>) (() =>
      {
        ISettingsViewModel settingsViewModel = diKernel.Get<ISettingsViewModel>((IParameter[]) Array.Empty<IParameter>());
        settingsViewModel.WhenAny<ISettingsViewModel, Unit, bool, IUserProfile, bool>((Expression<Func<ISettingsViewModel, bool>>) (x => x.CanInstallUpdate), (Expression<Func<ISettingsViewModel, IUserProfile>>) (x => x.LoggedInProfile), (Expression<Func<ISettingsViewModel, bool>>) (x => x.EnableElveraByDefault), (Func<IObservedChange<ISettingsViewModel, bool>, IObservedChange<ISettingsViewModel, IUserProfile>, IObservedChange<ISettingsViewModel, bool>, Unit>) ((_, __, ___) => Unit.Default)).Subscribe<Unit>((Action<Unit>) (_ => this.InvalidateRibbon()));
        return settingsViewModel;
      }));
      this.ribbonIconHelper = new Lazy<RibbonIconHelper>((Func<RibbonIconHelper>) (() => diKernel.Get<RibbonIconHelper>((IParameter[]) Array.Empty<IParameter>())));
      this.dialogService = new Lazy<IDialogService>((Func<IDialogService>) (() => diKernel.Get<IDialogService>((IParameter[]) Array.Empty<IParameter>())));
      this.tracking = new Lazy<TrackingClient>((Func<TrackingClient>) (() => diKernel.Get<TrackingClient>((IParameter[]) Array.Empty<IParameter>())));
      return this.tracking;
    }

    private void PreloadHeavyDependencies()
    {
      this.TryAndHaltOnError((Action) (() =>
      {
        IAddInApplication addInApplication = this.addInApplication.Value;
        ISettingsViewModel settingsViewModel = this.settingsViewModel.Value;
        this.dispatcher.Invoke<UI.App>((Func<UI.App>) (() => Connect.Instance.WpfApp));
      }));
    }

    private void FinalizeInitialization()
    {
      lock (this.finishedSync)
      {
        if (this.IsInitialized)
          return;
        using (Connect.log.DebugTraceMethod())
        {
          this.TryAndHaltOnError((Action) (() =>
          {
            this.ConnectToHostEvents();
            this.PreloadHeavyDependencies();
            this.StageComplete(Connect.Stage.StartupComplete);
            this.TriggerFakeDocumentOpenEvent();
          }));
        }
      }
    }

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

    private void SetDefaultCulture(CultureInfo culture)
    {
      Type type = typeof (CultureInfo);
      try
      {
        type.InvokeMember("s_userDefaultCulture", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.SetField, (Binder) null, (object) culture, new object[1]
        {
          (object) culture
        });
        type.InvokeMember("s_userDefaultUICulture", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.SetField, (Binder) null, (object) culture, new object[1]
        {
          (object) culture
        });
      }
      catch
      {
      }
    }
  }
}
