/*
 * Supplies the ribbon callbacks of the Connect add-in: visibility, enabled, image, label and
 * supertip getters, plus click handlers that open the add-in's windows. Most getters return a
 * hidden or empty result when IgnoreIfDisabled or IgnoreUntilStartupComplete reports true, and
 * most click handlers stop when InvalidateRibbonIfDisabled reports true. The remaining work runs
 * inside TryAndHaltOnError, usually with a fallback value. Click handlers look up the per-control
 * view model through AddInApplication.GetRibbonViewModel and usually stop when it is null. When
 * the add-in is not enabled, disableReason drives the error group's title and the details dialog
 * text.
 */
using System;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Principal;
using System.Windows.Forms;
using Elvera.AddIn.Connect.ActiveX;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Model;
using Elvera.AddIn.Model.Checking;
using Elvera.AddIn.UI.Resources;
using Elvera.AddIn.UI.Properties;
using Elvera.AddIn.UI.View;
using Elvera.AddIn.UI.View.Ribbon;
using Elvera.AddIn.UI.View.ViewsNew;
using Elvera.AddIn.UI.View.ViewsNew.ToneDetector;
using Elvera.AddIn.UI.ViewModel;
using Elvera.AddIn.Utils;
using Elvera.AddIn.Utils.DpiUtils;
using Elvera.Logging;
using JetBrains.Annotations;
using LanguageExt;
using Microsoft.Win32;
using Ninject;
using NetOffice;
using NetOffice.OfficeApi;
using OfficeIRibbonUI = NetOffice.OfficeApi.IRibbonUI;
using ReactiveUI;
using Component = System.ComponentModel.Component;

namespace Elvera.AddIn.Connect {
  using static Prelude;

  public partial class Connect : Extensibility.IDTExtensibility2, IRibbonExtensibility, ICustomTaskPaneConsumer,
    IDocumentEventsHandler {

    #region RibbonHandlers

    /// <summary>
    /// Stops when InvalidateRibbonIfDisabled reports true. The emoji click is tracked before
    /// IsEmotionAvailable is tested, so a click is counted even when no window opens. The window
    /// callback hands it the ribbon view model's tone detector view model.
    /// </summary>
    public void ToneDetectorButtonClick(IRibbonControl r) {
      if (InvalidateRibbonIfDisabled()) {
        return;
      }
      TryAndHaltOnError(() => {
        IRibbonViewModel vm = AddInApplication.GetRibbonViewModel(r);

        if (vm == null) {
          log.Warn("ribbonViewModel is null");
          return;
        }

        Tracking.ToneDetector.TrackRibbonEmojiClicked();

        if (vm.ToneDetectorIcon.IsEmotionAvailable) {
          toneDetectorWindow.ShowAndActivate(window => {
            window.SetToneDetectorViewModel(vm.GetToneDetectorViewModel());
          }, false);
        }
      });
    }

    /// <summary>
    /// Depends only on GetChecksToggleButtonEnabled; there is no tone-detector-specific condition.
    /// </summary>
    private bool GetIsToneDetectorButtonEnabled(IRibbonControl control) {
      if (!GetChecksToggleButtonEnabled(control)) {
        return false;
      }

      return true;
    }

    /// <summary>
    /// forceHidden lets a caller hide the group regardless of state; it is tested only after the
    /// disabled and startup guards.
    /// </summary>
    public bool GetGoalsGroupVisible(IRibbonControl control, bool forceHidden = false) {
      if (IgnoreIfDisabled() || IgnoreUntilStartupComplete()) {
        return false;
      }

      if (forceHidden) {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Shown only when the last saved vox state is StyleguideAlerts; an exception while reading it
    /// yields false. It compares the same value as GetIsStyleGuideUpgradeHookVisible against a
    /// different member, so the two are never visible together.
    /// </summary>
    private bool GetIsStyleGuideAlertsVisible() {
      if (IgnoreIfDisabled() || IgnoreUntilStartupComplete()) {
        return false;
      }

      return TryAndHaltOnError(() => SettingsViewModel.LastUserVoxState == VoxStateType.StyleguideAlerts, false);
    }

    private bool GetIsStyleGuideUpgradeHookVisible() {
      if (IgnoreIfDisabled() || IgnoreUntilStartupComplete()) {
        return false;
      }

      return TryAndHaltOnError(() => SettingsViewModel.LastUserVoxState == VoxStateType.StyleguideUpgrade, false);
    }

    /// <summary>
    /// Reads the last saved muted-alerts setting; an exception yields the false fallback.
    /// </summary>
    private bool GetIsMutedAlertsVisible() {
      if (IgnoreIfDisabled() || IgnoreUntilStartupComplete()) {
        return false;
      }

      return TryAndHaltOnError(() => SettingsViewModel.IsLastUserMutedAlertsEnabled, false);
    }

    /// <summary>
    /// The condition is inverted compared with the other groups: the starting group is visible only
    /// when the add-in is not disabled and IgnoreUntilStartupComplete still returns true. While it
    /// is visible, the timer is started once, and the IsRunning check keeps repeated ribbon queries
    /// from restarting it. The first query that hides the group stops the timer and saves the
    /// elapsed time as the StartingElvera measurement.
    /// </summary>
    public bool GetStartingStateGroupVisible(IRibbonControl control) {
      if (IgnoreIfDisabled() || !IgnoreUntilStartupComplete()) {
        if (startingElveraButtonShowTime.IsRunning) {
          startingElveraButtonShowTime.Stop();
          ThreadUsageTracker.SaveIndividualMeasurement(IndividualMeasurementType.StartingElvera,
            startingElveraButtonShowTime.Elapsed);
        }

        return false;
      }

      if (!startingElveraButtonShowTime.IsRunning) {
        startingElveraButtonShowTime.Start();
      }

      return true;
    }

    public bool GetSettingsGroupVisible(IRibbonControl control, bool forceHidden = false) {
      if (IgnoreIfDisabled() || IgnoreUntilStartupComplete() || forceHidden) {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Depends only on the enabled field, with no startup check, so the error group can show while
    /// every other group is hidden.
    /// </summary>
    public bool GetErrorGroupVisible(IRibbonControl control) {
      return !enabled;
    }

    /// <summary>
    /// Visible only when an update can be installed and the update is strict; either flag false, or
    /// an exception, hides it.
    /// </summary>
    public bool GetUpdateGroupVisible(IRibbonControl control) {
      if (IgnoreIfDisabled() || IgnoreUntilStartupComplete()) {
        return false;
      }

      return TryAndHaltOnError(() => {
        ISettingsViewModel settingsViewModel = SettingsViewModel;
        return settingsViewModel.CanInstallUpdate && settingsViewModel.IsStrictUpdate;
      }, false);
    }

    #endregion

    #region RibbonCallbacks

    /// <summary>
    /// CanExecute is an observable, so FirstOrDefault takes its first value synchronously.
    /// Execute() is subscribed because a ReactiveCommand runs only on subscription. When the
    /// command cannot run, the ribbon is invalidated so the update button's state is queried again.
    /// </summary>
    public void UpdateButtonClick(IRibbonControl control) {
      if (InvalidateRibbonIfDisabled()) {
        return;
      }

      TryAndHaltOnError(() => {
        ISettingsViewModel settingsViewModel = SettingsViewModel;
        if (settingsViewModel.StartUpdate.CanExecute.FirstOrDefault()) {
          settingsViewModel.StartUpdate.Execute().Subscribe();
        } else {
          log.Error("StartUpdate.CanExecute is false");
          ribbonComponent.Invalidate();
        }
      });
    }

    /// <summary>
    /// Caches one XML string per ribbon type. The first call for a type builds the XML with an
    /// onLoad expression. Later calls return the cached string and ignore the ribbon argument.
    /// Unsupported types throw before anything is cached.
    /// </summary>
    private string RenderXmlRibbon(XmlRibbonType ribbonType, XmlRibbonDictionary ribbon) {
      if (!ribbonXmlDictionary.ContainsKey(ribbonType)) {
        Expression<Func<Connect, Action<OfficeIRibbonUI>>> onLoad;
        switch (ribbonType) {
          case XmlRibbonType.WordDocument: {
              // The expression is x =>
              // (Action<IRibbonUI>)handler.CreateDelegate(typeof(Action<IRibbonUI>), x), which
              // binds the named method to the Connect instance. GetMethod with a name and
              // parameter types finds only public methods, so the handler must stay public, keep
              // that exact name and take one OfficeIRibbonUI parameter.
              var x = Expression.Parameter(typeof(Connect), "x");
              onLoad = Expression.Lambda<Func<Connect, Action<OfficeIRibbonUI>>>(
                Expression.Convert(
                  Expression.Call(Expression.Constant(typeof(Connect)
                      .GetMethod("RibbonOnLoadHandlerWordDocument", new[] { typeof(OfficeIRibbonUI) })),
                    typeof(MethodInfo)
                      .GetMethod("CreateDelegate", new[] { typeof(Type), typeof(object) }),
                    Expression.Constant(typeof(Action<OfficeIRibbonUI>), typeof(Type)),
                    x), typeof(Action<OfficeIRibbonUI>)), x);
              break;
            }
          // Same construction as the Word branch, bound to the Outlook explorer handler instead.
          case XmlRibbonType.OutlookExplorer: {
              var x = Expression.Parameter(typeof(Connect), "x");
              onLoad = Expression.Lambda<Func<Connect, Action<OfficeIRibbonUI>>>(
                Expression.Convert(
                  Expression.Call(Expression.Constant(typeof(Connect)
                      .GetMethod("RibbonOnLoadHandlerOutlookExplorer", new[] { typeof(OfficeIRibbonUI) })),
                    typeof(MethodInfo)
                      .GetMethod("CreateDelegate", new[] { typeof(Type), typeof(object) }),
                    Expression.Constant(typeof(Action<OfficeIRibbonUI>), typeof(Type)),
                    x), typeof(Action<OfficeIRibbonUI>)), x);
              break;
            }
          default:
            throw new Exception("Unsupported XmlRibbonType");
        }
        ribbonXmlDictionary.Add(ribbonType, ribbon.GetXml(ribbonType, ribbonConfiguration.Value.WithOnLoadHandler(onLoad)));
      }
      return ribbonXmlDictionary[ribbonType];
    }

    /// <summary>
    /// Image getters return null while disabled or before startup. Otherwise they render the icon
    /// inside TryAndHaltOnError.
    /// </summary>
    public stdole.Picture GetViewTourButtonImage(IRibbonControl r) {
      if (IgnoreIfDisabled() || IgnoreUntilStartupComplete()) {
        return null;
      }
      return TryAndHaltOnError<stdole.Picture>(() => RibbonIconHelper.RenderRibbonTourButtonIcon());
    }

    public stdole.Picture GetOpenSupportButtonImage(IRibbonControl r) {
      if (IgnoreIfDisabled() || IgnoreUntilStartupComplete()) {
        return null;
      }
      return TryAndHaltOnError<stdole.Picture>(() => RibbonIconHelper.RenderRibbonSupportButtonIcon());
    }

    public stdole.Picture GetOpenGoalsButtonImage(IRibbonControl r) {
      if (IgnoreIfDisabled() || IgnoreUntilStartupComplete()) {
        return null;
      }
      return TryAndHaltOnError<stdole.Picture>(() => RibbonIconHelper.RenderRibbonGoalsButtonIcon());
    }

    /// <summary>
    /// isFreemium is passed through to the renderer to choose the icon variant.
    /// </summary>
    public stdole.Picture GetProofitButtonImage(IRibbonControl r, bool isFreemium = false) {
      if (IgnoreIfDisabled() || IgnoreUntilStartupComplete()) {
        return null;
      }
      return TryAndHaltOnError<stdole.Picture>(() => RibbonIconHelper.RenderRibbonProofitButtonIcon(isFreemium));
    }

    /// <summary>
    /// The counter text comes from RemainingMutedAlerts, formatted with the invariant culture and
    /// capped: 0 gives "" and 42 gives "42", while 1500 gives "999+". With a null view model or a
    /// disabled checks group the count stays 0, which selects the freemium icon just as
    /// isFreemiumIcon does. The promo flag is true only when SettingsViewModel exists, no strict
    /// installable update is pending and the checks group is enabled. That keeps the promo off
    /// while GetUpdateGroupVisible would show the update group.
    /// </summary>
    public stdole.Picture GetMutedAlertsButtonImage(IRibbonControl control, bool isFreemiumIcon = false) {
      if (IgnoreIfDisabled() || IgnoreUntilStartupComplete()) {
        return null;
      }

      return TryAndHaltOnError<stdole.Picture>(() => {
        IRibbonViewModel ribbonViewModel = AddInApplication.GetRibbonViewModel(control);
        string mutedCounterStr = string.Empty;
        var mutedAlertsCount = 0;
        if (ribbonViewModel != null && ribbonViewModel.IsChecksGroupEnabled) {
          mutedAlertsCount = ribbonViewModel.OutcomeAlertCounter.RemainingMutedAlerts;

          mutedCounterStr = mutedAlertsCount > 0 ?
            (mutedAlertsCount > 999 ? "999+" : mutedAlertsCount.ToString(CultureInfo.InvariantCulture)) : string.Empty;
        }

        bool isProofitPromoUpgradeEnabled = SettingsViewModel != null &&
          ((!SettingsViewModel.CanInstallUpdate || !SettingsViewModel.IsStrictUpdate)
            && ribbonViewModel != null && ribbonViewModel.IsChecksGroupEnabled);

        if (isFreemiumIcon || mutedAlertsCount == 0) {
          return RibbonIconHelper.RenderRibbonMutedAlertsButtonFreemiumIcon(isProofitPromoUpgradeEnabled);
        } else {
          return RibbonIconHelper.RenderRibbonMutedAlertsButtonIcon(mutedCounterStr, isProofitPromoUpgradeEnabled);
        }
      }, (stdole.Picture)null, false);
    }

    /// <summary>
    /// Requires the checks toggle to be enabled and the view model's MutedAlertsMenuEnabled. A null
    /// view model or an exception gives false.
    /// </summary>
    private bool GetIsMutedAlertsButtonEnabled(IRibbonControl control) {
      if (!GetChecksToggleButtonEnabled(control)) {
        return false;
      }

      return TryAndHaltOnError(() => AddInApplication.GetRibbonViewModel(control)?.MutedAlertsMenuEnabled ?? false,
        false);
    }

    /// <summary>
    /// Picks between three texts. The Enabled text is used when the checks group and the
    /// muted-alerts menu are both enabled and the view model is not in its zero state. The
    /// NoSuggestions text is used under the same conditions in the zero state. Every other case,
    /// including a null view model, gets the Disabled text. Returns null while disabled or before
    /// startup.
    /// </summary>
    private string GetMutedAlertsButtonPremiumSupertip(IRibbonControl control) {
      if (IgnoreIfDisabled() || IgnoreUntilStartupComplete()) {
        return null;
      }
      return TryAndHaltOnError(() => {
        IRibbonViewModel ribbonViewModel = AddInApplication.GetRibbonViewModel(control);
        if (ribbonViewModel != null && ribbonViewModel.IsChecksGroupEnabled &&
          ribbonViewModel.MutedAlertsMenuEnabled) {
          if (!ribbonViewModel.MutedAlertsIsZeroState) {
            return Resources.Ribbon_MutedAlertsButton_Screentip_Premium_Enabled;
          } else {
            return Resources.Ribbon_MutedAlertsButton_Screentip_Premium_NoSuggestions;
          }
        }

        return Resources.Ribbon_MutedAlertsButton_Screentip_Premium_Disabled;
      }, (string)null);
    }

    /// <summary>
    /// Tracks both the click and the opening, with a source name taken from the TourButton enum
    /// member with its first character lowered.
    /// </summary>
    public void ViewTourButtonClick(IRibbonControl r) {
      if (InvalidateRibbonIfDisabled()) {
        return;
      }

      TryAndHaltOnError(() => {
        Tracking.TrackTourWindowClicked();
        Tracking.TrackTourWindowOpened(TourOpenSource.TourButton.ToString().ToLowerFirstChar());
        AddInApplication.GetRibbonViewModel(r);
        elveraTourWindow.ShowAndActivate();
      });
    }

    /// <summary>
    /// When the diagnostic helper reports that a DPI scaling change is required and a supported
    /// awareness context exists for the OS version, the support window is shown inside that thread
    /// DPI awareness context. A null helper, no change needed or no supported context shows it
    /// directly.
    /// </summary>
    public void SupportButtonClick(IRibbonControl r) {
      if (InvalidateRibbonIfDisabled()) {
        return;
      }

      TryAndHaltOnError(() => {
        tracking.Value.TrackSupportClicked();

        Func<bool> showSupportWindow = () => {
          supportWindow.ShowAndActivate();
          return true;
        };

        if (diagnosticHelper?.DisplaysInfo.IsDpiScalingChangeRequired == true &&
          DPIHelperStatics.GetSupportedAwarenessContext(DiagnosticHelper.OSVersion.Version,
            out DPI_AWARENESS_CONTEXT awarenessContext)) {
          DPIHelperStatics.InvokeInThreadDpiAwareness(awarenessContext, showSupportWindow,
            "showSupportWindow", log);
        } else {
          showSupportWindow();
        }
      });
    }

    /// <summary>
    /// Takes the stored Proofit submitted date. When no date is stored, the main window opens at
    /// once. When one is stored, the "again" window is shown with that date and a callback that
    /// opens the main window.
    /// </summary>
    private void ShowProofitMainWindow(IRibbonViewModel ribbonViewModel) {
      if (ribbonViewModel == null) {
        log.Error("RibbonViewModel is null, don't show proofit window");
        return;
      }
      DateTime? submittedDate = ribbonViewModel.DocumentProofitStorage.GetProofitSubmittedDate();
      if (submittedDate == null) {
        ShowProofitMainWindowInternal(ribbonViewModel);
      } else {
        proofitAgainWindow.ShowAndActivate(x =>
          x.SetViewModel(submittedDate.Value, () => {
            ShowProofitMainWindowInternal(ribbonViewModel);
          }), true);
      }
    }

    /// <summary>
    /// The main window receives the ribbon view model's ProofitViewModel together with a callback
    /// that does nothing.
    /// </summary>
    private void ShowProofitMainWindowInternal(IRibbonViewModel ribbonViewModel) {
      proofitWindow.ShowAndActivate(x => x.SetProofitViewModel(ribbonViewModel.ProofitViewModel, () => { }),
      true);
    }

    /// <summary>
    /// Passes false for sendTracking, so this path records no freemium-window click event.
    /// </summary>
    private void ShowProofitUpgradeWindow(IRibbonControl r) {
      FreemiumWindowButtonClick(r, FreemiumPopUpWindowType.ProofitGoToCheckout, false);
    }

    /// <summary>
    /// Signed-in users are routed by their Proofit feature state: Basic opens the main window and
    /// Limited opens the checkout upgrade popup. Any other state does nothing. Signed-out users are
    /// routed by the unified sign-in type: Separate pushes the control to ActivateSubject, OAuth
    /// opens the browser sign-in command, and any other type shows the unified sign-in window.
    /// </summary>
    private void ProofitButtonClick(IRibbonControl r) {
      if (InvalidateRibbonIfDisabled()) {
        return;
      }

      TryAndHaltOnError(() => {
        Tracking.TrackProofitClicked();
        IRibbonViewModel ribbonViewModel = AddInApplication.GetRibbonViewModel(r);
        if (ribbonViewModel == null) {
          log.Warn("ribbonViewModel is null");
          return;
        }
        ISettingsViewModel settingsViewModel = SettingsViewModel;
        IUserProfile userProfile = settingsViewModel.LoggedInProfile;
        if (userProfile != null) {
          if (userProfile.UserFeatures.Proofit == UpgradableFeatureState.Basic) {
            ShowProofitMainWindow(ribbonViewModel);
          } else if (userProfile.UserFeatures.Proofit == UpgradableFeatureState.Limited) {
            ShowProofitUpgradeWindow(r);
          }
        } else {
          UnifiedSigninTypes unifiedSigninType = AddInApplication.UnifiedSigninType;
          if (unifiedSigninType == UnifiedSigninTypes.Separate) {
            hostApplicationEvents.ActivateSubject.OnNext(r);
          } else if (unifiedSigninType == UnifiedSigninTypes.OAuth) {
            settingsViewModel.OAuthSignInOpenBrowser.Execute().Subscribe();
          } else {
            unifiedSignInWindow.ShowAndActivate();
          }
        }
      });
    }

    /// <summary>
    /// The zero-state flag is tracked first and then selects the window. The zero-state window
    /// needs no setup callback, while the muted alerts window receives the MutedAlertsViewModel.
    /// </summary>
    public void MutedAlertsButtonClick(IRibbonControl r) {
      if (InvalidateRibbonIfDisabled()) {
        return;
      }

      TryAndHaltOnError(() => {
        IRibbonViewModel ribbonViewModel = AddInApplication.GetRibbonViewModel(r);

        if (ribbonViewModel == null) {
          log.Warn("ribbonViewModel is null");
          return;
        }

        Tracking.TrackDisabledSuggestionsClicked(ribbonViewModel.MutedAlertsIsZeroState);

        if (ribbonViewModel.MutedAlertsIsZeroState) {
          mutedAlertsZeroStateWindow.ShowAndActivate(null, true);
        } else {
          mutedAlertsWindow.ShowAndActivate(x => {
            x.SetMutedAlertsViewModel(ribbonViewModel.MutedAlertsViewModel);
          }, true);
        }
      });
    }

    /// <summary>
    /// Each click builds a new GoalsViewModel from the current goals, subscription state and a
    /// Word-host flag. It also passes the delegates that store spellchecking goals and open the
    /// upgrade page.
    /// </summary>
    public void GoalsButtonClick(IRibbonControl r) {
      if (InvalidateRibbonIfDisabled()) {
        return;
      }

      TryAndHaltOnError(() => {
        IRibbonViewModel ribbonViewModel = AddInApplication.GetRibbonViewModel(r);

        if (ribbonViewModel == null) {
          log.Warn("ribbonViewModel is null");
          return;
        }

        Tracking.TrackGoalsClicked();
        goalsWindow.ShowAndActivate(x => {
          x.SetDataContext(new GoalsViewModel(ribbonViewModel.CheckingSettings.Goals,
            ribbonViewModel.SettingsViewModel.HasActiveSubscription,
            connectedApp.ApplicationType == OfficeApplicationType.Word,
            ribbonViewModel.SetSpellcheckingGoals,
            ribbonViewModel.SettingsViewModel.NavigateToUpgradePageGoalsWindow));
        });
      });
    }

    /// <summary>
    /// Tracking runs outside TryAndHaltOnError and before the view model lookup, so it is sent even
    /// when the view model is null. In that case the method returns without logging.
    /// </summary>
    public void FreemiumWindowButtonClick(
      IRibbonControl r,
      FreemiumPopUpWindowType freemiumWindowType,
      bool sendTracking = true) {
      if (InvalidateRibbonIfDisabled()) {
        return;
      }

      if (sendTracking) {
        Tracking.TrackFreemiumWindowButtonClick(freemiumWindowType.ToString());
      }

      TryAndHaltOnError(() => {
        IRibbonViewModel ribbonVM = AddInApplication.GetRibbonViewModel(r);

        if (ribbonVM == null) {
          return;
        }

        ribbonVM.FreemiumClicked.Execute(freemiumWindowType).Subscribe();
      });
    }

    /// <summary>
    /// The control's Tag is parsed into an OutcomeFilter inside TryAndHaltOnError, so a parse
    /// failure is handled there. Tracking follows the command, and both are skipped for a null view
    /// model.
    /// </summary>
    public void FreemiumWindowOutcomeButtonClick(IRibbonControl control, FreemiumPopUpWindowType freemiumWindowType) {
      if (InvalidateRibbonIfDisabled()) {
        return;
      }

      TryAndHaltOnError(() => {
        var outcomeFilter = OutcomeFilter.Parse(control.Tag);
        IRibbonViewModel ribbonVM = AddInApplication.GetRibbonViewModel(control);

        if (ribbonVM != null) {
          ribbonVM.FreemiumClicked.Execute(freemiumWindowType).Subscribe();
          ribbonVM.Tracking.TrackFreemiumOutcomeButtonClicked(outcomeFilter);
        }
      });
    }

    /// <summary>
    /// Maps disableReason to a message and optional copyable details. A null reason becomes a
    /// generic exception and reaches the default branch. The five known startup failures get
    /// specific texts with no details. Any other exception gets the crashed text plus details
    /// formatted from crashLogId and the exception. If building the text throws, that exception's
    /// message is returned with no details.
    /// </summary>
    private (string message, Option<string> messageToCopy) GetErrorDetailsMessageText() {
      Option<string> GetSupportUrl(Exception exception) {
        switch (exception) {
          case InvalidOperationException _:
            return Some(Elvera.AddIn.UI.Resources.Properties.Resources.URL_InvalidOperationException);
          case NullReferenceException _:
            return Some(Elvera.AddIn.UI.Resources.Properties.Resources.URL_NullReferenceException);
          case OutOfMemoryException _:
            return Some(Elvera.AddIn.UI.Resources.Properties.Resources.URL_OutOfMemoryException);
          default:
            return None;
        }
      }

      string errorMessageText;
      Option<string> messageToCopy = None;
      try {
        Exception exception = disableReason ?? new Exception("reason unknown");
        switch (exception) {
          case NoOfficeLicenseException _:
            errorMessageText =
              Resources.Ribbon_Error_ExpiredOfficeLicense;
            break;
          case HostApplicationNotSupportedException _:
            errorMessageText =
              Resources.Ribbon_Error_OfficeApplicationNotSupported;
            break;
          case HostApplicationOldVersionException hostApplicationOldVersionException:
            // Any detected application type other than Word is named "Outlook" in the message.
            OfficeApplicationType detectedApplication1 = hostApplicationOldVersionException.DetectedApplication.ApplicationType;
            errorMessageText = string.Format(
              Resources.Ribbon_Error_OfficeVersionNotSupported,
              detectedApplication1 == OfficeApplicationType.Word ? "Word" : "Outlook");
            break;
          case ActiveXContainerVersionMismatchException _:
            errorMessageText =
              Resources.Ribbon_Error_UnableToCreateActiveX;
            break;
          case UnableToCreateActiveXContainerException _:
            errorMessageText = Resources.Ribbon_Error_UnableToCreateActiveX;
            break;
          default:
            errorMessageText =
              GetSupportUrl(exception)
                .Map(url => {
                  return Resources.Ribbon_Error_AddInCrashed;
                })
                .IfNone(() => Resources.Ribbon_Error_AddInCrashed);
            messageToCopy = Some(string.Format(Resources.Ribbon_Error_AddInCrashedMessageDetails, crashLogId, exception));
            break;
        }
      } catch (Exception ex) {
        errorMessageText = ex.Message;
        messageToCopy = None;
      }

      return (errorMessageText, messageToCopy);
    }

    /// <summary>
    /// When details exist, the warning dialog receives them as copyable text; otherwise a plain
    /// information MessageBox is shown. Option.Do returns the same option, which lets IfNone handle
    /// the None case. If anything throws, a fallback MessageBox shows the failure's message.
    /// </summary>
    private void ErrorDetailsButtonClick(IRibbonControl control) {
      string errorMessage;

      try {
        Option<string> details;
        (errorMessage, details) = GetErrorDetailsMessageText();
        details.Do(messageToCopy => DialogService.ShowWarning(
          Resources.Dialog_Crashed_Title,
          errorMessage,
          null,
          messageToCopy))
          .IfNone(() => MessageBox.Show(
            errorMessage,
            Resources.Dialog_Crashed_Title,
            MessageBoxButtons.OK,
            MessageBoxIcon.Information));
      } catch (Exception exception) {
        MessageBox.Show(
          string.Format(Resources.Ribbon_Error_AddInCompletelyCrashed, exception.Message),
          Resources.Dialog_Crashed_Title,
          MessageBoxButtons.OK,
          MessageBoxIcon.Information);
      }
    }

    /// <summary>
    /// The five known startup failures all map to the could-not-start label. Every other case maps
    /// to the crashed label, including a null disableReason, because type patterns never match
    /// null.
    /// </summary>
    public string GetErrorTitleLabel(IRibbonControl control) {
      try {
        var exception = disableReason;
        switch (exception) {
          case NoOfficeLicenseException _:
            return Resources.Ribbon_Error_CouldNotStart;
          case HostApplicationNotSupportedException _:
            return Resources.Ribbon_Error_CouldNotStart;
          case HostApplicationOldVersionException _:
            return Resources.Ribbon_Error_CouldNotStart;
          case ActiveXContainerVersionMismatchException _:
            return Resources.Ribbon_Error_CouldNotStart;
          case UnableToCreateActiveXContainerException _:
            return Resources.Ribbon_Error_CouldNotStart;
          default:
            return Resources.Ribbon_Error_AddInCrashed;
        }
      } catch (Exception exception) {
        return string.Format(Resources.Ribbon_Error_AddInCompletelyCrashed, exception.Message);
      }
    }

    #endregion

    #region Write Mode Styles

    /// <summary>
    /// Both resource strings are read before TryAndHaltOnError, so the default label serves as the
    /// fallback. A null connectedApp also gives the default label, and only Office 2013 gets the
    /// separate label.
    /// </summary>
    public string GetElveraTabLabel(IRibbonControl control) {
      string label = Resources.Ribbon_ElveraTab_Label;
      string label2013 = Resources.Ribbon_ElveraTab_Label_O2013;
      return TryAndHaltOnError(() => {
        if (connectedApp?.IsOffice2013 ?? false) {
          return label2013;
        }
        return label;
      }, label);
    }

    #endregion
  }
}
