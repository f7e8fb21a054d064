/*
 * Supplies the Office ribbon callbacks on the Connect add-in for the enable toggle, the settings,
 * sign-in and about buttons, the outcome-filter buttons and the tone detector. Most getters first
 * return a fixed default when the add-in is disabled or startup has not finished. They then
 * compute their value inside TryAndHaltOnError, reading the per-control ribbon view model from
 * AddInApplication or the shared SettingsViewModel, and pass a default result. Click handlers
 * instead return early through InvalidateRibbonIfDisabled. They then act by pushing the control
 * into the host's activate or deactivate subjects, opening windows, or running ReactiveUI
 * commands. Image getters turn counters and flags into short badge strings that RibbonIconHelper
 * renders into pictures.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using Extensibility;
using Elvera.AddIn.Connect.ActiveX;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Model;
using Elvera.AddIn.Model.Checking;
using Elvera.AddIn.UI.Properties;
using Elvera.AddIn.UI.View;
using Elvera.AddIn.UI.View.Helpers;
using Elvera.AddIn.UI.View.Ribbon;
using Elvera.AddIn.UI.View.ViewsNew;
using Elvera.AddIn.Utils;
using Elvera.Logging;
using Elvera.Multitasking;
using Elvera.Tracking;
using LanguageExt;
using NetOffice;
using NetOffice.OfficeApi;
using NetOffice.OutlookApi;
using NetOffice.OutlookApi.Enums;
using ReactiveUI;
using stdole;
using NetOfficeOutlook = NetOffice.OutlookApi;
using Task = System.Threading.Tasks.Task;


namespace Elvera.AddIn.Connect
{
    /// <summary>The object for implementing an Add-in.</summary>
    /// <seealso cref="Extensibility.IDTExtensibility2"/>
    /// <seealso cref="NetOffice.OfficeApi.ICustomTaskPaneConsumer"/>
    public partial class Connect : IDTExtensibility2, IRibbonExtensibility, ICustomTaskPaneConsumer,
        IDocumentEventsHandler
    {
        /// <summary>
        /// Reports the pressed state of the enable toggle: true only when the control's ribbon view
        /// model exists and its CheckingEnabled is set. While the add-in is disabled or starting
        /// up, it reports not pressed.
        /// </summary>
        public bool GetEnableToggleButtonPressed(IRibbonControl control)
        {
            if (IgnoreIfDisabled(nameof(GetEnableToggleButtonPressed)) ||
                IgnoreUntilStartupComplete(nameof(GetEnableToggleButtonPressed)))
                return false;

            // The measurement scope wraps the whole lookup so its duration is recorded under this
            // method's name; false is supplied to TryAndHaltOnError as the default result.
            using (ThreadUsageTracker.OneTimeMeasure(nameof(GetEnableToggleButtonPressed)))
                return TryAndHaltOnError(() =>
                {
                    var vm = AddInApplication.GetRibbonViewModel(control);
                    // This inner catch covers only reading CheckingEnabled, so a failure there is
                    // logged and treated as not pressed instead of reaching TryAndHaltOnError.
                    try
                    {
                        return vm != null && vm.CheckingEnabled;
                    }
                    catch (Exception e)
                    {
                        log.Error("Couldn't get 'pressed' for togglebutton. Tag == Checking", e);
                        return false;
                    }
                }, false);
        }

        /// <summary>
        /// The label flips with CheckingEnabled: the "off" label while checking is on, and the
        /// plain enable label otherwise, including when the control has no view model.
        /// </summary>
        public string GetEnableToggleButtonLabel(IRibbonControl control)
        {
            if (IgnoreIfDisabled(nameof(GetEnableToggleButtonLabel)) ||
                IgnoreUntilStartupComplete(nameof(GetEnableToggleButtonLabel)))
                return Resources.Ribbon_EnableButton_Label;

            using (ThreadUsageTracker.OneTimeMeasure(nameof(GetEnableToggleButtonLabel)))
                return TryAndHaltOnError(() =>
                {
                    var vm = AddInApplication.GetRibbonViewModel(control);
                    try
                    {
                        return vm != null && vm.CheckingEnabled
                            ? Resources.Ribbon_EnableButton_LabelOff
                            : Resources.Ribbon_EnableButton_Label;
                    }
                    catch (Exception e)
                    {
                        log.Error("Couldn't get label for togglebutton. Tag == Checking", e);
                        return Resources.Ribbon_EnableButton_Label;
                    }
                }, Resources.Ribbon_EnableButton_Label);
        }

        /// <summary>
        /// Outlook variant of the label getter: it first asks the active explorer whether an inline
        /// reply is open. Without one, it shows the reply-with label regardless of the view model,
        /// matching OutlookEnableToggleButtonClick, which only enables when an inline reply is
        /// active.
        /// </summary>
        public string GetOutlookEnableToggleButtonLabel(IRibbonControl control)
        {
            if (IgnoreIfDisabled(nameof(GetOutlookEnableToggleButtonLabel)) ||
                IgnoreUntilStartupComplete(nameof(GetOutlookEnableToggleButtonLabel)))
                return Resources.Ribbon_EnableButton_Label;

            using (ThreadUsageTracker.OneTimeMeasure(nameof(GetOutlookEnableToggleButtonLabel)))
                return TryAndHaltOnError(() =>
                {
                    // Host.Value is read on every call, so the label follows whichever explorer is
                    // active at the moment the ribbon asks.
                    var explorer = hostApplicationEvents.Host.Value.AsOutlookApplication.ActiveExplorer();
                    if (!explorer.IsActiveInlineResponse())
                        return Resources.Ribbon_TabMessage_ReplyWithElveraLabel;

                    var vm = AddInApplication.GetRibbonViewModel(control);
                    try
                    {
                        return vm != null && vm.CheckingEnabled
                            ? Resources.Ribbon_EnableButton_LabelOff
                            : Resources.Ribbon_EnableButton_Label;
                    }
                    catch (Exception e)
                    {
                        log.Error("Couldn't get label for togglebutton. Tag == Checking", e);
                        return Resources.Ribbon_EnableButton_Label;
                    }
                }, Resources.Ribbon_EnableButton_Label);
        }

        /// <summary>
        /// Applies the same selection rule as the label getter to the screentip texts.
        /// </summary>
        public string GetEnableToggleButtonSupertip(IRibbonControl control)
        {
            if (IgnoreIfDisabled(nameof(GetEnableToggleButtonSupertip)) ||
                IgnoreUntilStartupComplete(nameof(GetEnableToggleButtonSupertip)))
                return Resources.Ribbon_EnableButton_Screentip;

            using (ThreadUsageTracker.OneTimeMeasure(nameof(GetEnableToggleButtonSupertip)))
                return TryAndHaltOnError(() =>
                {
                    var vm = AddInApplication.GetRibbonViewModel(control);
                    try
                    {
                        return vm != null && vm.CheckingEnabled
                            ? Resources.Ribbon_EnableButton_ScreentipOff
                            : Resources.Ribbon_EnableButton_Screentip;
                    }
                    catch (Exception e)
                    {
                        log.Error("Couldn't get supertip for enable button.", e);
                        return Resources.Ribbon_EnableButton_Screentip;
                    }
                }, Resources.Ribbon_EnableButton_Screentip);
        }

        /// <summary>
        /// Turning the toggle on pushes the control into ActivateSubject, and turning it off pushes
        /// it into DeactivateSubject; the resulting state change is left to whatever subscribes to
        /// those subjects.
        /// </summary>
        public void EnableToggleButtonClick(IRibbonControl control, bool newEnabledValue, bool showElveraTab)
        {
            if (InvalidateRibbonIfDisabled(nameof(EnableToggleButtonClick)))
                return;

            TryAndHaltOnError(() =>
            {
                try
                {
                    // enable/disable
                    if (newEnabledValue)
                    {
                        hostApplicationEvents.ActivateSubject.OnNext(control);

                        // The tab switch is skipped on Office 2007 and when showElveraTab is
                        // false. A failure here is only logged as a warning, so the activation
                        // already pushed stays in effect.
                        if (showElveraTab && !connectedApp.IsOffice2007)
                            try
                            {
                                ribbonComponent.ActivateTab(ElveraRibbonTabId);
                            }
                            catch (Exception e)
                            {
                                log.WarnException($"Couldn't activate ribbon tab {ElveraRibbonTabId}", e);
                            }
                    }
                    else
                    {
                        hostApplicationEvents.DeactivateSubject.OnNext(control);
                    }
                }
                catch (Exception e)
                {
                    log.ErrorException("Couldn't SET 'pressed' property for togglebutton. Tag == Checking", e);
                }
            });
        }

        /// <summary>
        /// Outlook click handler: enabling needs an active inline reply, so the handler attempts to
        /// open one first.
        /// </summary>
        public void OutlookEnableToggleButtonClick(IRibbonControl control, bool newEnabledValue)
        {
            if (InvalidateRibbonIfDisabled(nameof(OutlookEnableToggleButtonClick)))
                return;

            TryAndHaltOnError(() =>
            {
                // if reply isn't active and we turn elvera - try activate reply and check again
                if (newEnabledValue)
                {
                    var explorer = hostApplicationEvents.Host.Value.AsOutlookApplication.ActiveExplorer();
                    // TryActivateReply is called only when no inline reply is open. Its failure is
                    // logged, but the check below on the same explorer decides whether to
                    // continue.
                    if (!explorer.IsActiveInlineResponse() && !AddInApplication.TryActivateReply(control))
                        log.Error("Failed to activate reply.");

                    // If there is still no inline reply, the click does nothing, so
                    // ActivateSubject never receives an enable request without a reply. Disabling
                    // skips this block and always reaches DeactivateSubject.
                    if (!explorer.IsActiveInlineResponse())
                        return;
                }

                try
                {
                    // enable/disable
                    if (newEnabledValue)
                    {
                        hostApplicationEvents.ActivateSubject.OnNext(control);
                        // Unlike EnableToggleButtonClick, this handler activates the tab on every
                        // successful enable, except on Office 2007.
                        if (!connectedApp.IsOffice2007)
                            try
                            {
                                ribbonComponent.ActivateTab(ElveraRibbonTabId);
                            }
                            catch (Exception e)
                            {
                                log.WarnException($"Couldn't activate ribbon tab {ElveraRibbonTabId}", e);
                            }
                    }
                    else
                    {
                        hostApplicationEvents.DeactivateSubject.OnNext(control);
                    }
                }
                catch (Exception e)
                {
                    log.ErrorException("Couldn't SET 'pressed' property for togglebutton. Tag == Checking", e);
                }
            });
        }

        /// <summary>
        /// The button is enabled only when SettingsViewModel exists and the logged-in profile is
        /// not flagged as a claimed user. A missing profile or missing profile data counts as not
        /// claimed, so the button stays enabled.
        /// </summary>
        public bool GetSettingsButtonEnabled(IRibbonControl control)
        {
            if (IgnoreIfDisabled(nameof(GetSettingsButtonEnabled)) ||
                IgnoreUntilStartupComplete(nameof(GetSettingsButtonEnabled)))
                return false;

            return TryAndHaltOnError(() =>
            {
                if (SettingsViewModel == null)
                    return false;

                if (SettingsViewModel.LoggedInProfile?.UserProfileData?.IsClaimedUser == true)
                    return false;

                return true;
            }, false);
        }

        public void SettingsButtonClick(IRibbonControl control)
        {
            if (InvalidateRibbonIfDisabled(nameof(SettingsButtonClick)))
                return;

            TryAndHaltOnError(() =>
            {
                var settings = SettingsViewModel;
                var addInApp = AddInApplication;

                // A logged-in user goes straight to the settings window; otherwise the sign-in
                // route depends on UnifiedSigninType.
                if (settings.LoggedInProfile != null)
                    settingsWindow.ShowAndActivate();
                else
                    switch (addInApp.UnifiedSigninType)
                    {
                        case UnifiedSigninTypes.Separate:
                            // Separate sign-in reuses the activation path, pushing the control
                            // into ActivateSubject exactly as enabling checking does.
                            hostApplicationEvents.ActivateSubject.OnNext(control);
                            break;
                        case UnifiedSigninTypes.OAuth:
                            // A ReactiveUI command's Execute returns an observable that runs only
                            // when subscribed, so the empty Subscribe is what starts the browser
                            // sign-in.
                            settings.OAuthSignInOpenBrowser.Execute().Subscribe();
                            break;
                        default:
                            // Any other sign-in type opens the unified sign-in window with
                            // OpenSettingsWindowOnClose set. The log-in button handler below opens
                            // the same window without setting that flag.
                            unifiedSignInWindow.ShowAndActivate(x => { x.OpenSettingsWindowOnClose = true; });
                            break;
                    }
            });
        }

        public void SettingsAboutButtonClick(IRibbonControl control)
        {
            if (InvalidateRibbonIfDisabled(nameof(SettingsAboutButtonClick)))
                return;

            TryAndHaltOnError(() =>
            {
                // The click is tracked before the about window is shown.
                Tracking.TrackAboutClicked();
                aboutWindow.ShowAndActivate();
            });
        }

        /// <summary>
        /// Shows the log-in label when no profile is logged in and the log-out label otherwise. The
        /// log-out text comes from UI.Resources.Properties.Resources rather than this project's
        /// Resources.
        /// </summary>
        public string GetSettingsLogInLogOutButtonLabel(IRibbonControl control)
        {
            if (IgnoreIfDisabled(nameof(GetSettingsLogInLogOutButtonLabel)) ||
                IgnoreUntilStartupComplete(nameof(GetSettingsLogInLogOutButtonLabel)))
                return Resources.Ribbon_LogInButton_Label;

            return TryAndHaltOnError(() => SettingsViewModel.LoggedInProfile == null
                ? Resources.Ribbon_LogInButton_Label
                : UI.Resources.Properties.Resources.LogOutButton_Label);
        }

        /// <summary>
        /// Applies the same logged-in test to choose between the log-in and log-out tooltips.
        /// </summary>
        public string GetSettingsLogInLogOutButtonScreentip(IRibbonControl control)
        {
            if (IgnoreIfDisabled(nameof(GetSettingsLogInLogOutButtonScreentip)) ||
                IgnoreUntilStartupComplete(nameof(GetSettingsLogInLogOutButtonScreentip)))
                return Resources.Ribbon_LogInButton_Tooltip;

            return TryAndHaltOnError(() => SettingsViewModel.LoggedInProfile == null
                ? Resources.Ribbon_LogInButton_Tooltip
                : Resources.Ribbon_LogOutButton_Tooltip);
        }

        /// <summary>
        /// Returns true only for a logged-in profile whose Proofit feature is Available or Enabled
        /// and that is not a claimed user. Every other case, including no profile, yields false.
        /// </summary>
        private bool GetProofitIsAvailable(IRibbonControl control)
        {
            if (IgnoreIfDisabled(nameof(GetProofitIsAvailable)) ||
                IgnoreUntilStartupComplete(nameof(GetProofitIsAvailable)))
                return false;

            return TryAndHaltOnError(() =>
            {
                var settings = SettingsViewModel;
                var claimedUser = settings.LoggedInProfile?.UserProfileData?.IsClaimedUser == true;

                if (settings.LoggedInProfile != null)
                    if (settings.LoggedInProfile.UserFeatures.Proofit == UpgradableFeatureState.Available ||
                        settings.LoggedInProfile.UserFeatures.Proofit == UpgradableFeatureState.Enabled)
                        return !claimedUser;

                return false;
            }, false);
        }

        /// <summary>
        /// Logging in is always allowed when no profile is logged in. Otherwise the button follows
        /// the LogOut command's CanExecute, read synchronously through Rx FirstOrDefault, which
        /// waits for the first value and gives false if the sequence ends empty.
        /// </summary>
        public bool GetSettingsLogInLogOutButtonEnabled(IRibbonControl control)
        {
            if (IgnoreIfDisabled(nameof(GetSettingsLogInLogOutButtonEnabled)) ||
                IgnoreUntilStartupComplete(nameof(GetSettingsLogInLogOutButtonEnabled)))
                return false;

            return TryAndHaltOnError(() =>
            {
                var settings = SettingsViewModel;
                return settings.LoggedInProfile == null || settings.LogOut.CanExecute.FirstOrDefault();
            }, false);
        }

        /// <summary>
        /// When logged out, this dispatches the same sign-in routes as SettingsButtonClick. When
        /// logged in, it tracks the log-out click and then runs LogOut, subscribing so the command
        /// actually executes.
        /// </summary>
        public void SettingsLogInLogOutButtonClick(IRibbonControl control)
        {
            if (InvalidateRibbonIfDisabled(nameof(SettingsLogInLogOutButtonClick)))
                return;

            TryAndHaltOnError(() =>
            {
                var settings = SettingsViewModel;

                if (settings.LoggedInProfile == null)
                {
                    switch (AddInApplication.UnifiedSigninType)
                    {
                        case UnifiedSigninTypes.Separate:
                            hostApplicationEvents.ActivateSubject.OnNext(control);
                            break;
                        case UnifiedSigninTypes.OAuth:
                            settings.OAuthSignInOpenBrowser.Execute().Subscribe();
                            break;
                        default:
                            unifiedSignInWindow.ShowAndActivate();
                            break;
                    }
                }
                else
                {
                    Tracking.TrackLogOutClicked();
                    settings.LogOut.Execute().Subscribe();
                }
            });
        }

        /// <summary>
        /// The settings icon gets a "!" badge when SettingsViewModel reports an installable update,
        /// and no badge otherwise.
        /// </summary>
        public Picture GetSettingsButtonImage(IRibbonControl control)
        {
            if (IgnoreIfDisabled(nameof(GetSettingsButtonImage)) ||
                IgnoreUntilStartupComplete(nameof(GetSettingsButtonImage)))
                return null;

            return TryAndHaltOnError(() =>
            {
                var exclMarkReminder = SettingsViewModel.CanInstallUpdate ? "!" : null;
                return RibbonIconHelper.RenderRibbonSettingsButtonIcon(exclMarkReminder);
            }, () => null);
        }

        /// <summary>
        /// Unlike the other image getters, the startup check here is negated. The icon therefore
        /// renders only while IgnoreUntilStartupComplete returns true, and null is returned once it
        /// returns false or the add-in is disabled.
        /// </summary>
        public Picture GetStartingStateToggleButtonImage(IRibbonControl control)
        {
            if (IgnoreIfDisabled(nameof(GetStartingStateToggleButtonImage)) ||
                !IgnoreUntilStartupComplete(nameof(GetStartingStateToggleButtonImage)))
                return null;

            return TryAndHaltOnError(() => RibbonIconHelper.RenderRibbonStartingStateButtonIcon(), () => null);
        }

        /// <summary>
        /// Builds the enable-button badge from the view model's error count and protected flag,
        /// reports it to tracking, then renders the icon.
        /// </summary>
        public Picture GetEnableToggleButtonImage(IRibbonControl control)
        {
            if (IgnoreIfDisabled(nameof(GetEnableToggleButtonImage)) ||
                IgnoreUntilStartupComplete(nameof(GetEnableToggleButtonImage)))
                return null;

            using (ThreadUsageTracker.OneTimeMeasure(nameof(GetEnableToggleButtonImage)))
                return TryAndHaltOnError(() =>
                {
                    var vm = AddInApplication.GetRibbonViewModel(control);

                    // The counter is the first value in plusCounterSeries that does not exceed
                    // EnableButtonErrorCount. Casting to int? makes FirstOrDefault give null
                    // rather than 0 when nothing qualifies. The counter is also null when the view
                    // model is missing or ShowEnableButtonErrorCounter is off.
                    var summaryCounter = vm?.ShowEnableButtonErrorCounter == true
                        ? plusCounterSeries.Select(x => (int?)x).FirstOrDefault(x => x <= vm.EnableButtonErrorCount)
                        : null;

                    var isConfidentialDocument = vm?.ShowIsProtectedBadge == true;

                    // The confidential badge takes precedence over the counter: a protected
                    // document shows "conf". Otherwise a positive counter such as 10 shows as
                    // "10", and a null or zero counter gives no badge text.
                    var summaryDisplay =
                        !isConfidentialDocument && summaryCounter > 0
                            ? summaryCounter.Value.ToString(CultureInfo.InvariantCulture)
                            : isConfidentialDocument
                                ? "conf"
                                : null;

                    // Tracking receives the badge with "+" appended, for example "10+" or "conf+",
                    // or null when no badge is shown. The call is skipped entirely when there is
                    // no view model.
                    vm?.Tracking.SetErrorSummaryDisplay(summaryDisplay != null
                        ? summaryDisplay + "+"
                        : null);

                    var isConfidentialSmall = false;
                    return RibbonIconHelper.RenderRibbonEnableToggleButtonIcon(isConfidentialSmall,
                        summaryDisplay, isConfidentialDocument);
                }, () => null);
        }

        public Picture GetAboutButtonImage(IRibbonControl control)
        {
            if (IgnoreIfDisabled(nameof(GetAboutButtonImage)) ||
                IgnoreUntilStartupComplete(nameof(GetAboutButtonImage)))
                return null;

            return TryAndHaltOnError(() => RibbonIconHelper.RenderRibbonAboutButtonIcon(), () => null);
        }

        public Picture GetLogInButtonImage(IRibbonControl control)
        {
            if (IgnoreIfDisabled(nameof(GetLogInButtonImage)) || IgnoreUntilStartupComplete(nameof(GetLogInButtonImage)))
                return null;

            return TryAndHaltOnError(() => RibbonIconHelper.RenderRibbonLogInButtonIcon(), () => null);
        }

        /// <summary>
        /// The all-issues icon counts RemainingAllAlerts, but only when a view model exists and its
        /// checks group is enabled.
        /// </summary>
        public Picture GetAllIssuesOutcomeButtonImage(IRibbonControl control)
        {
            if (IgnoreIfDisabled(nameof(GetAllIssuesOutcomeButtonImage)) ||
                IgnoreUntilStartupComplete(nameof(GetAllIssuesOutcomeButtonImage)))
                return null;

            return TryAndHaltOnError(() =>
            {
                var vm = AddInApplication.GetRibbonViewModel(control);
                string reminderCounter;
                if (vm != null && vm.IsChecksGroupEnabled)
                {
                    var outcomeAlerts = vm.OutcomeAlertCounter.RemainingAllAlerts;
                    // Counts above 999 collapse to "999+", so 1500 shows as "999+" while 42 stays
                    // "42". Zero gives an empty string when ShowGreenCheckMarks is set and null
                    // otherwise, so the renderer receives three distinct cases.
                    reminderCounter = outcomeAlerts > 0
                        ? outcomeAlerts > 999
                            ? "999+"
                            : outcomeAlerts.ToString(CultureInfo.InvariantCulture)
                        : vm.ShowGreenCheckMarks
                            ? string.Empty
                            : null;
                }
                else
                {
                    reminderCounter = null;
                }

                // This flag requires SettingsViewModel, a view model and an enabled checks group.
                // It is then true unless both CanInstallUpdate and IsStrictUpdate are true; the
                // single | evaluates both operands.
                var exclMarkReminder = SettingsViewModel != null &&
                                       (!SettingsViewModel.CanInstallUpdate | !SettingsViewModel.IsStrictUpdate) &&
                                       vm != null && vm.IsChecksGroupEnabled;

                return RibbonIconHelper.RenderRibbonAllIssuesButtonIcon(reminderCounter, exclMarkReminder);
            }, () => null);
        }

        /// <summary>
        /// Renders the icon for one outcome-filter button, identified by parsing control.Tag into
        /// an OutcomeFilter. isFreemiumIcon suppresses some badges and makes the regular renderer
        /// draw the icon as enabled.
        /// </summary>
        public Picture GetChecksOutcomeFilterButtonImage(IRibbonControl control, bool isFreemiumIcon = false)
        {
            if (IgnoreIfDisabled(nameof(GetChecksOutcomeFilterButtonImage)) ||
                IgnoreUntilStartupComplete(nameof(GetChecksOutcomeFilterButtonImage)))
                return null;

            return TryAndHaltOnError(() =>
            {
                var tag = control.Tag;
                var filter = OutcomeFilter.Parse(tag);
                var vm = AddInApplication.GetRibbonViewModel(control);

                string outcomeAlertsCounterReminder;
                var enable = false;
                // The badge stays null and enable stays false unless the checks group is enabled
                // and CheckingSettings is an OutcomeSettings.
                if (vm != null && vm.IsChecksGroupEnabled && vm.CheckingSettings is OutcomeSettings settings)
                {
                    // Plagiarism uses the generic per-filter check. An outcome group counts as
                    // enabled when it is the only group filtered or when all groups are filtered.
                    enable = filter.Equals(OutcomeFilter.Plagiarism)
                        ? vm.CheckingSettings.IsFilterEnabled(filter)
                        : settings.IsOnlyOutcomeGroupFilterEnabled(filter) || settings.IsAllOutcomeGroupsFilterEnabled;

                    if (filter.Equals(OutcomeFilter.Plagiarism))
                    {
                        var plagiarismReminder =
                            vm.PlagiarismPercent;
                        // The plagiarism badge shows the percentage followed by a percent-style
                        // sign, for example 12 followed by the sign. It appears only when a
                        // percentage exists, the icon is not freemium and the filter is enabled. A
                        // zero percentage gives an empty string under ShowGreenCheckMarks, and
                        // null otherwise.
                        outcomeAlertsCounterReminder = plagiarismReminder.HasValue && !isFreemiumIcon && enable
                            ? plagiarismReminder.Value > 0
                                ? plagiarismReminder.Value.ToString(CultureInfo.InvariantCulture) + "٪"
                                : vm.ShowGreenCheckMarks
                                    ? string.Empty
                                    : null
                            : null;
                    }
                    else
                    {
                        // Each group filter maps to its own remaining-alert count. A filter
                        // matching none of the listed values throws inside the TryAndHaltOnError
                        // delegate.
                        var outcomeAlerts = filter.Equals(OutcomeFilter.CorrectnessGroup)
                            ? vm.OutcomeAlertCounter.RemainingCorrectnessAlerts
                            : filter.Equals(OutcomeFilter.ClarityGroup)
                                ? vm.OutcomeAlertCounter.RemainingClarityAlerts
                                : filter.Equals(OutcomeFilter.EngagementGroup)
                                    ? vm.OutcomeAlertCounter.RemainingEngagementAlerts
                                    : filter.Equals(OutcomeFilter.DeliveryGroup)
                                        ? vm.OutcomeAlertCounter.RemainingDeliveryAlerts
                                        : filter.Equals(OutcomeFilter.StyleGuideGroup)
                                            ? vm.OutcomeAlertCounter.RemainingStyleGuideAlerts
                                            : filter.Equals(OutcomeFilter.Plagiarism)
                                                ? vm.PlagiarismAlertCount
                                                : filter.Equals(OutcomeFilter.Advanced)
                                                    ? vm.OutcomeAlertCounter.RemainingAdvancedAlerts
                                                    : throw new Exception($"Unmatched outcome app {filter}");

                        // Uses the same 999 cap and zero handling as the all-issues icon, except
                        // that freemium icons never get the empty-string case.
                        outcomeAlertsCounterReminder =
                            outcomeAlerts > 0
                                ? outcomeAlerts > 999
                                    ? "999+"
                                    : outcomeAlerts.ToString(CultureInfo.InvariantCulture)
                                : vm.ShowGreenCheckMarks && !isFreemiumIcon
                                    ? string.Empty
                                    : null;
                    }
                }
                else
                {
                    outcomeAlertsCounterReminder = null;
                }

                var exclMarkReminder = SettingsViewModel != null &&
                                       (!SettingsViewModel.CanInstallUpdate | !SettingsViewModel.IsStrictUpdate) &&
                                       vm != null && vm.IsChecksGroupEnabled;

                // The Advanced filter always goes to the freemium renderer with true, without
                // using enable or exclMarkReminder.
                if (filter.Equals(OutcomeFilter.Advanced))
                    return RibbonIconHelper.RenderRibbonCheckOutcomeButtonFreemiumIcon(tag,
                        outcomeAlertsCounterReminder,
                        true);

                // Style-guide icons are drawn from the profile's logo URL, and InvalidateRibbon is
                // handed to the renderer as a callback.
                if (filter.Equals(OutcomeFilter.StyleGuideGroup))
                {
                    var logoUrl = GetLogoUrl();
                    return RibbonIconHelper.RenderRibbonStyleGuideButtonUrlIcon(
                        logoUrl,
                        outcomeAlertsCounterReminder, isFreemiumIcon, enable, exclMarkReminder,
                        InvalidateRibbon);
                }

                // All remaining filters render as enabled when either the filter is enabled or the
                // icon is freemium.
                return RibbonIconHelper.RenderRibbonCheckOutcomeButtonIcon(tag,
                    outcomeAlertsCounterReminder, enable | isFreemiumIcon, exclMarkReminder);
            }, () => null);
        }

        /// <summary>
        /// Walks from the add-in application through the user profile to the profile data; a null
        /// at any step becomes Option None. Missing values along the way end as an empty string
        /// rather than null.
        /// </summary>
        private string GetLogoUrl()
        {
            var voxInfo = addInApplication?.Value?.UserProfile?.Value?.UserProfileData?.VoxInfo ??
                          Option<IVoxInfo>.None;
            var logoUrl = voxInfo.Match(vi => vi.LogoUrl, string.Empty).IfNone(string.Empty);
            return logoUrl;
        }

        /// <summary>
        /// The freemium and premium groups are complementary on IsLastUserFreemium. forceHidden
        /// hides either group, but only after the disabled and startup checks have passed.
        /// </summary>
        public bool GetFreemiumChecksGroupVisible(IRibbonControl control, bool forceHidden = false)
        {
            if (IgnoreIfDisabled(nameof(GetFreemiumChecksGroupVisible)) ||
                IgnoreUntilStartupComplete(nameof(GetFreemiumChecksGroupVisible)))
                return false;

            if (forceHidden)
                return false;

            return TryAndHaltOnError(() => SettingsViewModel.IsLastUserFreemium, false);
        }

        /// <summary>
        /// Shows the premium group using the inverse of GetFreemiumChecksGroupVisible's test.
        /// </summary>
        public bool GetPremiumChecksGroupVisible(IRibbonControl control, bool forceHidden = false)
        {
            if (IgnoreIfDisabled(nameof(GetPremiumChecksGroupVisible)) ||
                IgnoreUntilStartupComplete(nameof(GetPremiumChecksGroupVisible)))
                return false;

            if (forceHidden)
                return false;

            return TryAndHaltOnError(() => !SettingsViewModel.IsLastUserFreemium, false);
        }

        /// <summary>
        /// The tone detector group is visible when the last user had tone detection enabled and
        /// Outlook is connected, or when the user features mark an internal user. forceHidden
        /// overrides both conditions.
        /// </summary>
        public bool GetToneDetectorGroupVisible(IRibbonControl control, bool forceHidden = false)
        {
            if (IgnoreIfDisabled(nameof(GetToneDetectorGroupVisible)) ||
                IgnoreUntilStartupComplete(nameof(GetToneDetectorGroupVisible)))
                return false;

            if (forceHidden)
                return false;

            return TryAndHaltOnError(() =>
            {
                var settings = SettingsViewModel;
                return
                    settings.IsLastUserToneDetectorEnabled && IsOutlookConnected ||
                    settings?.UserFeatures?.IsInternalUser == true;
            }, false);
        }

        /// <summary>
        /// Uses the view model's current tone hint when the checks group is enabled, and the
        /// default hint text otherwise. It returns null while the add-in is disabled or starting
        /// up.
        /// </summary>
        public string GetToneDetectorSupertip(IRibbonControl control)
        {
            if (IgnoreIfDisabled(nameof(GetToneDetectorSupertip)) ||
                IgnoreUntilStartupComplete(nameof(GetToneDetectorSupertip)))
                return null;

            return TryAndHaltOnError(() =>
            {
                var vm = AddInApplication.GetRibbonViewModel(control);
                return vm != null && vm.IsChecksGroupEnabled
                    ? vm.ToneDetectorIcon.IconHint
                    : UI.Resources.Properties.Resources.ToneDetectorIcon_Hint_Default;
            }, null);
        }

        /// <summary>
        /// When the view model reports an available emotion, renders the emoji from its URI with
        /// the off-brand flag and InvalidateRibbon as callback. Otherwise, including when the view
        /// model is missing, the disabled icon is used.
        /// </summary>
        public Picture GetToneDetectorButtonImage(IRibbonControl control)
        {
            if (IgnoreIfDisabled(nameof(GetToneDetectorButtonImage)) ||
                IgnoreUntilStartupComplete(nameof(GetToneDetectorButtonImage)))
                return null;

            return TryAndHaltOnError(() =>
            {
                var vm = AddInApplication.GetRibbonViewModel(control);
                return vm != null && vm.ToneDetectorIcon.IsEmotionAvailable
                    ? RibbonIconHelper.RenderRibbonToneDetectorButtonUrlIcon(
                        vm.ToneDetectorIcon.EmojiIconUri,
                        vm.ToneDetectorIcon.IsOffBrandTone,
                        InvalidateRibbon)
                    : RibbonIconHelper.RenderRibbonToneDetectorDisabledIcon();
            }, () => null);
        }
    }
}
