/*
 * Handles the add-in's startup and shutdown, its error and crash handling, and the ribbon
 * callbacks that read and change outcome-check settings. A single `enabled` flag, guarded by
 * `enabledSync`, links these parts. `DisableAddIn` clears it once, `Halt` sends every caught
 * failure there and reports a crash only on that first transition, and `Cleanup`, `Shutdown` and
 * the ribbon handlers check the flag first and do nothing once it is false. Ribbon getters also
 * return false until `readyToInvalidate` is set. Most handler bodies run inside
 * `TryAndHaltOnError`, so an unexpected exception in a callback disables the whole add-in rather
 * than escaping into the host.
 */
namespace Elvera.AddIn.Connect
{
    using Elvera.AddIn.Model.Checking;
    using Elvera.AddIn.UI.View;
    using Elvera.AddIn.UI.View.Ribbon;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows.Forms;
    using Extensibility;
    using Elvera.AddIn.Connect.Configuration;
    using Elvera.AddIn.Connect.SystemInfo;
    using Elvera.AddIn.Interfaces;
    using Elvera.AddIn.Model;
    using Elvera.AddIn.Model.UE;
    using Elvera.AddIn.Utils;
    using Elvera.Logging;
    using Elvera.Tracking;
    using Elvera.Tracking.Gnar;
    using NLog;
    using NetOffice;
    using OfficeApi = NetOffice.OfficeApi;
    using OutlookApi = NetOffice.OutlookApi;
    using WordApi = NetOffice.WordApi;

    using System.IO;
    using static Elvera.AddIn.Utils.DiagnosticHelper;
    using Elvera.AddIn.Connect.Configuration;
    using NetOffice.OfficeApi.Enums;
    using System.Reactive.Subjects;
    using System.Reactive;

    using static LanguageExt.Prelude;
    using System.Collections.Concurrent;
    using System.Runtime;
    using System.Windows.Interop;
    using System.Windows;
    using Microsoft.Win32;
    using ReactiveUI;
    using Elvera.AddIn;
    using Elvera.Batteries;
    using DpiPropertyValueDictionary = System.Collections.Generic.Dictionary<System.Windows.DependencyProperty, object>;

    /// <summary>The object for implementing an Add-in.</summary>
    public partial class Connect : IDTExtensibility2, OfficeApi.IRibbonExtensibility, OfficeApi.ICustomTaskPaneConsumer, IDocumentEventsHandler
    {
        // If host app has ActiveDocument on startup we don't handle documents open event properly.
        private void TriggerFakeDocumentOpenEvent()
        {
            // Only Word is handled here; for any other host this method does nothing.
            if (connectedApp.IsWord)
            {
                // Reads `ActiveDocument` directly on the calling thread, only to log it; a failure
                // here is absorbed by `Utils.Try`, so the dispatched step below still runs.
                Utils.Try(() =>
                {
                    if (connectedApp.AsWordApplication.Documents.Count > 0)
                    {
                        var document = connectedApp.AsWordApplication.ActiveDocument;
                        log.Debug("Calling ActiveDocument from non UI thread. ActiveDocument = {0}", document.UnderlyingObject.GetHashCode());
                    }
                });

                // Queued with BeginInvoke so the check runs later on the dispatcher thread, after
                // the current startup call has returned.
                dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        int documentCount = connectedApp.AsWordApplication.Documents.Count;
                        // The fake event fires only when Word has documents but none have been
                        // recorded in `openedDocuments` yet; if a real open event already added
                        // one, this does nothing. For example, 2 documents and 0 recorded triggers
                        // it, while 2 and 1 does not.
                        if (documentCount > 0 && openedDocuments.Count == 0)
                        {
                            var document = connectedApp.AsWordApplication.ActiveDocument;
                            log.Debug("Triggering fake DocumentOpen event. Documents = {0}, ActiveDocument = {1}", documentCount, document.UnderlyingObject.GetHashCode());
                            // Sends Word's active document through the same `WordDocumentOpen`
                            // handler; any failure is only logged, because this runs outside a
                            // `TryAndHaltOnError` wrapper.
                            WordDocumentOpen(document);
                        }
                    }
                    catch (Exception e)
                    {
                        log.ErrorException("Can't get active document", e);
                    }
                }), System.Windows.Threading.DispatcherPriority.Normal);
            }
        }

        #region Startup/shutdown

        /// <summary>
        /// Clean up the add-in. It is time to go to sleep.
        /// </summary>
        /// <param name="disconnectMode"></param>
        private void Cleanup(ext_DisconnectMode disconnectMode)
        {
            // Returns early when the add-in is disabled, so after `DisableAddIn` has run, none of
            // the release steps below run here.
            if (IgnoreIfDisabled())
            {
                return;
            }

            // Cancelling first signals `shutdownCancellation` listeners before the host connection
            // and other objects are torn down below.
            shutdownCancellation.Cancel();

            log.Debug("Disconnect mode = " + disconnectMode);
            try
            {
                // Any exception from this call jumps to the outer catch, skipping every later
                // step, including clearing `openedDocuments`.
                DisconnectFromConnectedApp();

                try
                {
                    // Wrapped in its own try so a failing apartment dispose is only logged and
                    // does not stop the remaining steps.
                    WpfApartment?.Dispose();
                    WpfApartment = null;
                }
                catch (Exception e)
                {
                    log?.DebugException("Couldn't shutdown WpfApartment Dispatcher.", e);
                }

                // Release them to end memory leaks
                outlookExplorerReplacedObject = null;
                outlookExplorer = null;

                // Each lazy value is touched only if it was already created, so shutdown never
                // builds an application, view model or tracker just to dispose it.
                if (addInApplication?.IsValueCreated == true)
                {
                    addInApplication.Value.Shutdown();
                }

                if (settingsViewModel?.IsValueCreated == true)
                {
                    settingsViewModel.Value.Dispose();
                }

                if (tracking?.IsValueCreated == true)
                {
                    log?.Debug("Flushing tracking data.");
                    // `Flush` returns whether pending tracking data was written in time; both
                    // results are logged, and shutdown continues either way.
                    log?.Debug(tracking.Value.Flush() ? "OK!" : "Couldn't flush in time -- tracking data lost.");
                }
                
                // The `IsDisposed` check keeps a kernel that was already disposed elsewhere from
                // being disposed twice.
                if (Kernel != null && !Kernel.IsDisposed)
                {
                    Kernel.Dispose();
                }

                try
                {
                    log?.Debug("Dispatcher shutdown");
                    // Shuts down the WPF application's dispatcher; this is separate from the
                    // `WpfApartment` disposed earlier and has its own try so a failure is only
                    // logged.
                    Instance.WpfApp?.Dispatcher.InvokeShutdown(); 
                }
                catch(Exception e)
                {
                    log?.DebugException("Couldn't shutdown WPF Dispatcher.", e);
                }

                openedDocuments.Clear();
            }
            catch (Exception e)
            {
                log?.WarnException("Failed to shut down UserEventDispatcher", e);
            }
        }

        /// <summary>
        /// Removes cached documents that can no longer be used, so later open or close handling
        /// does not touch them.
        /// </summary>
        private void CleanupUnusableDocuments()
        {
            // Any entry that is not a Word `Document` counts as unusable and is removed, as is a
            // Word document whose `IsUsable(true)` returns false.
            bool DocumentIsNotUsable(NetOffice.COMObject document)
            {
                var wordDocument = document as WordApi.Document;
                if (wordDocument == null)
                {
                    return true;
                }

                return !wordDocument.IsUsable(true);
            }

            try
            {
                log.Debug("Try to cleanup cache from unusable documents.");
                // If the predicate throws partway through, the exception is logged with the
                // current count and the list keeps whatever entries are left.
                this.openedDocuments.RemoveAll(DocumentIsNotUsable);
            }
            catch (Exception e)
            {
                log.WarnException(string.Format("Failed to cleanup cache from unsable documents. Documents count = {0}", openedDocuments.Count), e);
            }
        }

        /// <summary>
        ///     Initialize add-in and hook onto host app events.
        /// </summary>
        private void ConnectToHostEvents()
        {
            log.Info($"Detected office application: {connectedApp.ApplicationType} v{connectedApp.ApplicationVersion}");

            // An unsupported version disables the add-in with a
            // `HostApplicationOldVersionException` that records the host details.
            if (!IsOfficeVersionSupported(connectedApp))
            {
                log.Error("This office version is not supported.");
                DisableAddIn(new HostApplicationOldVersionException(connectedApp));
            }
            else
            {
                log.Info("Office version is OK.");
            }

            // Each host type is wired through `WithMainThreadFallback`; any type other than Word
            // or Outlook throws, and the exception goes to the caller.
            switch (connectedApp.ApplicationType)
            {
                case OfficeApplicationType.Word:
                    WithMainThreadFallback(() => ConnectToWordInstance((WordApi.Application)connectedApp.ApplicationInstance));
                    break;
                case OfficeApplicationType.Outlook:
                    WithMainThreadFallback(() => ConnectToOutlookInstance((OutlookApi.Application)connectedApp.ApplicationInstance, connectedApp));
                    break;
                default:
                    throw new Exception($"Application type {connectedApp.ApplicationType} is not handled.");
            }
        }

        /// <summary>
        /// `methodName` is filled in by the compiler with the caller's name and is used only in the
        /// warning.
        /// </summary>
        private void WithMainThreadFallback(Action action, [System.Runtime.CompilerServices.CallerMemberName] string methodName = "")
        {
            try
            {
                // On startup addin can be connected not in main thread which is why we getting COMException when trying to subscribe to host app events
                action();
            }
            catch (COMException e)
            {
                log.Warn("Failed to perform action on the connected app. Caller = " + methodName, e);
                // Only a `COMException` triggers the retry. The retry runs the same action
                // synchronously on the dispatcher thread, and an exception from it, or any non-COM
                // exception from the first try, goes to the caller.
                dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// Fired by the add-in's designer when it is about to be closed. This is our last change
        /// to close down.
        /// </summary>
        private void Shutdown()
        {
            // The `using` block wraps the whole method in a debug trace scope, including the early
            // return.
            using (log?.DebugTraceMethod("", true))
            {
                if (IgnoreIfDisabled())
                {
                    return;
                }

                // Cancels shared shutdown work before releasing references, the same as in
                // `Cleanup`.
                shutdownCancellation.Cancel();

                // A failure here goes to `Halt` with no dialog; while the add-in is still enabled,
                // that disables it and sends a crash report.
                TryAndHaltOnError(() =>
                {
                    // Dropping these references stops later callbacks from reaching the host
                    // application objects through them.
                    applicationInternal = null;
                    addInInstInternal = null;

                    if (addInApplication?.IsValueCreated == true)
                    {
                        addInApplication.Value.Shutdown();
                    }

                    if (settingsViewModel?.IsValueCreated == true)
                    {
                        settingsViewModel.Value.Dispose();
                    }
                }, false);
            }
        }
        #endregion

        #region Utility

        /// <summary>
        /// Each of the three log helpers does nothing when `diagnosticHelper` is null;
        /// `ReportCrash` calls all three before building its report.
        /// </summary>
        private void LogEnvironment()
        {
            if(diagnosticHelper != null)
                log.Info(diagnosticHelper.GetSystemReport(ribbonIconDpi));
        }

        private void LogMemoryInfo()
        {
            if (diagnosticHelper != null)
                log.Info(diagnosticHelper.GetMemoryReport());
        }


        private void LogInstallationIntegrity()
        {
            if (diagnosticHelper != null)
                log.Info(diagnosticHelper.GetInstallationIntegrityReport());
        }

        /// <summary>
        /// Returns true when the caller should stop because the add-in is disabled; the caller's
        /// name comes from `CallerMemberName` and is logged.
        /// </summary>
        private bool IgnoreIfDisabled([System.Runtime.CompilerServices.CallerMemberName] string methodName = "")
        {
            if (!enabled)
            {
                log.Debug("Add-in is disabled -- ignoring " + methodName);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true until `readyToInvalidate` is set. Ribbon getters use it to return false
        /// while startup is still running.
        /// </summary>
        private bool IgnoreUntilStartupComplete([System.Runtime.CompilerServices.CallerMemberName] string methodName = "")
        {
            if(!readyToInvalidate)
            {
                log.Debug("startup NOT complete yet -- ignoring " + methodName);
                return true;
            }

            return false;
        }

        /// <summary>
        /// SHould do nothing while the add-in isn't enabled because these callbacks happen outside
        /// of our control when shutting down. But while initializing, these callbacks also happen
        /// and the halt flow should complete the initialization or disable us if it fails.
        /// </summary>
        private void TryAndHaltOnError(Action a, bool showDialog = false)
        {
            try
            {
                a();
            }
            catch (Exception x)
            {
                Halt(x, showDialog);
            }
        }

        /// <summary>
        /// Use this overload when the fallback value must be computed; `defaultValProvider` is
        /// called only after a failure, and the dialog is never shown.
        /// </summary>
        private T TryAndHaltOnError<T>(Func<T> a, Func<T> defaultValProvider)
        {
            try
            {
                return a();
            }
            catch (Exception x)
            {
                Halt(x, false);
                return defaultValProvider();
            }
        }

        /// <summary>
        /// Used by the ribbon getters as `(body, false, false)`, which returns false on failure and
        /// shows no dialog.
        /// </summary>
        private T TryAndHaltOnError<T>(Func<T> a, T defaultVal = default(T), bool showDialog = false)
        {
            try
            {
                return a();
            }
            catch (Exception x)
            {
                Halt(x, showDialog);
                return defaultVal;
            }
        }

        /// <summary>
        /// Builds the crash event from the exception, host, OS and .NET details, then tracks it and
        /// uploads the crash log. Every step's failure is logged and absorbed, so this method does
        /// not throw from its tracking or upload steps.
        /// </summary>
        private void ReportCrash(Exception ex)
        {
            // A new GUID joins the tracked crash event to the uploaded crash log and, on success,
            // becomes `crashLogId`.
            string crashId = Guid.NewGuid().ToString();
            // Writes the system, memory and installation reports into the log first, so the crash
            // dump read below contains them.
            LogEnvironment();
            LogMemoryInfo();
            LogInstallationIntegrity();
            
            var exceptionType = ex.GetType().FullName;
            var exceptionMessage = ex.Message;
            var stackTrace = ex.ToString();

            //Same stackTrace but obfuscated through a one-way function(when original data is fairly simple, introcude a salt)
            var stackTraceHash = Convert.ToBase64String(
                new SHA1CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(stackTrace)));
            
            // SHA-1 gives 20 bytes, which Base64 encodes as 28 characters. The same stack trace
            // text always gives the same hash, so repeats of a crash can be grouped without
            // sending the trace in the event.
            log.Info("Reporting crash event, crash id = " + crashId + ", traceHash = " + stackTraceHash);
            
            string officeVersion = connectedApp?.UserFriendlyOfficeVersion;
            var officeProduct = DetailedOfficeInfo.ProductName;
            var officeBitness = DetailedOfficeInfo.BitCapacity;
            var officeGuid = DetailedOfficeInfo.Guid;
            // When no file version is known, the build number is reported as "Unknown".
            var officeBuildNo = DetailedOfficeInfo.FileVersion.Match(v => v.ToString(), () => "Unknown");

            var osVersion = DiagnosticHelper.OSVersion.FriendlyOsVersionString;
            var osBuildNumber = DiagnosticHelper.OSVersion.Version.ToString();
            var netFrameworkVersion = DiagnosticHelper.DotNetVersion.VersionString;
            var netFramewrorkRelease = DiagnosticHelper.DotNetVersion.ReleaseNumber.ToString();

            var addInVersion = AddInVersion.ToString();
            // Prefers the alternative hardware ID. The device ID is derived from it only when some
            // ID was found; otherwise it stays null.
            var hardwareId = HardwareHelper.GetAlternativeHardwareId() ?? HardwareHelper.GetHardwareId();
            var deviceId = hardwareId != null ? ContainerId.deriveFromString(hardwareId).AsString : null;
            // Takes the user ID from the loaded user profile first, then from user settings; each
            // null step makes the result null, never an exception.
            var userId = this.AddInApplication?.UserProfile?.Value?.UserProfileData?.UserId ??this.AddInApplication?.UserSettings?.GetUserId();

            try
            {
                // The last argument is the larger of the two ribbon icon DPI values cast to int;
                // for example, X 96 and Y 144 give 144.
                this.Tracking.TrackCrashed(
                    exceptionType, exceptionMessage, stackTraceHash,
                    crashId, deviceId, userId, addInVersion, officeVersion, officeProduct, officeBitness, officeGuid, officeBuildNo, osVersion, osBuildNumber,
                    netFrameworkVersion, netFramewrorkRelease, (int) Math.Max(this.ribbonIconDpi.X, this.ribbonIconDpi.Y));
            }
            catch (Exception e)
            {
                log.ErrorException("Couldn't track crash event", e);
            }

            try
            {
                // Flushes NLog targets before `crashDumpLog` is read, so entries written just
                // above are included.
                NLog.LogManager.Flush();

                string crashDump = crashDumpLog.AsEncodedString();

                // The upload runs asynchronously and this method returns without waiting; the
                // continuation decides what happens to the dump.
                this.Tracking.PostCrashLog(crashId,
                    crashDump, addInVersion, officeVersion, osVersion, exceptionType, exceptionMessage, stackTraceHash, stackTrace)
                    .ContinueWith(r =>
                {
                    // If the upload fails or is cancelled, the encoded dump is saved under
                    // `CrashDumpPath` in a file named by local time as
                    // year-month-day_hour-minute-second with a .dat extension.
                    if (r.IsFaulted || r.IsCanceled)
                    {
                        log.WarnException("Couldn't report crash log", r.Exception);
                        try
                        {
                            Directory.CreateDirectory(AppSettings.Current.CrashDumpPath);
                            File.WriteAllText(Path.Combine(AppSettings.Current.CrashDumpPath, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".dat"), crashDump);
                        }
                        catch (Exception e)
                        {
                            log.WarnException("Couldn't save crashdump", e);
                        }
                    }
                    else
                    {
                        // `crashLogId` is set only after a successful upload, so it stays
                        // unchanged while the post is pending or if it fails.
                        this.crashLogId = crashId;
                    }
                });
            }
            catch (Exception e)
            {
                log.ErrorException("Couldn't report crash log", e);
            }
        }

        /// <summary>
        /// Every error from `TryAndHaltOnError` ends here. It disables the add-in, reports the
        /// crash once, and can show a dialog; the outer catch means it never throws.
        /// </summary>
        private void Halt(Exception originalEx, bool showDialog)
        {
            try
            {
                Exception ex;
                // An `AggregateException` is flattened, and its first inner exception is used to
                // disable, report and display. The full original is still logged below.
                if (originalEx is AggregateException)
                {
                    var flattened = ((AggregateException)originalEx).Flatten();
                    ex = flattened.InnerExceptions.Count > 0 ? flattened.InnerExceptions[0] : flattened;
                }
                else
                {
                    ex = originalEx;
                }

                log.FatalException("Shutting down due to unrecoverable error", originalEx);

                // `DisableAddIn` returns false when already disabled, so a second failure is only
                // logged and triggers no second report or dialog.
                if (!DisableAddIn(ex))
                {
                    log.ErrorException("Already halted! This time with the following reason", originalEx);
                    return;
                }

                ReportCrash(ex);

                if (showDialog)
                {
                    try
                    {
                        // If the WPF exception dialog cannot be shown, a WinForms message box
                        // shows the exception type and only the first line of its message.
                        DialogService.ShowException(ex);
                    }
                    catch (Exception e)
                    {
                        log.ErrorException("Couldn't show error dialog", e);
                        System.Windows.Forms.MessageBox.Show(
                            string.Format(UI.Properties.Resources.Dialog_Crashed_Text, "exception in Connect constructor - " + ex.GetType().FullName + ": " + ex.Message.Split('\n')[0]),
                            UI.Properties.Resources.Dialog_Crashed_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception e)
            {
                // Even the logging of a failed halt is guarded, so `Halt` can be called from any
                // callback without raising a new exception.
                try
                {
                    log.ErrorException("Failed to halt", e);
                }
                catch
                {
                    // no op
                }
            }
        }

        /// <summary>
        /// Returns null when the host object is neither Outlook nor Word; callers must handle null.
        /// </summary>
        private IOfficeApplicationInfo DetectOfficeApplication(object application)
        {
            // Tells the factory whether the add-in is being connected at host startup.
            var connectModeIsStartup = connectModeInternal == ext_ConnectMode.ext_cm_Startup;

            // Each factory is expected to return null when the host object is not that application
            // type; Outlook is listed before Word.
            var supportedApps = new Func<IOfficeApplicationInfo>[]
            {
                () => OfficeApplicationInfoFactory.GetAppInstance<OutlookApi.Application>(
                    (app) => new OutlookApi.Application(null, app),
                    (app) => app.Version,
                    (app) => app.Name,
                    OfficeApplicationType.Outlook,
                    application,
                    connectModeIsStartup),
                () => OfficeApplicationInfoFactory.GetAppInstance<WordApi.Application>(
                    app => new WordApi.Application(null, app),
                    app => app.Version,
                    app => app.Name,
                    OfficeApplicationType.Word,
                    application,
                    connectModeIsStartup)
            };

            try
            {
                // `Select` is lazy and `First` stops at the first non-null result, so the Word
                // factory runs only when the Outlook one returns null. If both return null,
                // `First` throws `InvalidOperationException`, which becomes a null result.
                return supportedApps
                    .Select(x => x())
                    .First(y => y != null);
            }
            catch (InvalidOperationException)
            {
                log.Error("Unsupported host application: couldn't detect.");
                return null;
            }
        }

        /// <summary>
        /// Disables the add-in and shuts it down. No-op if already disabled.
        /// </summary>
        /// <returns>whether the add-in was disabled (as opposed to already being disabled.)</returns>
        private bool DisableAddIn(Exception error)
        {
            // Only the check and the clearing of `enabled` are under the lock, so exactly one
            // caller wins. Shutdown of the add-in application and the ribbon refresh run outside
            // it.
            using (log.DebugTraceMethod("", false))
            {
                lock (enabledSync)
                {
                    if (!enabled)
                    {
                        log.ErrorException("Already disabled! This time with the following reason", error);
                        return false;
                    }

                    enabled = false;
                }

                // Stores the first failure as `disableReason`; later calls return before reaching
                // this line, so it is never overwritten.
                disableReason = error;

                try
                {
                    log.Debug("Shutting down everything...");

                    if (addInApplication?.IsValueCreated == true)
                    {
                        // Goes through the `AddInApplication` property, but only after confirming
                        // the lazy value exists, so nothing is created here.
                        AddInApplication.Shutdown();
                    }
                    else
                    {
                        log.Debug("AddInApplication not created, nothing to shut down.");
                    }

                    if (settingsViewModel?.IsValueCreated == true)
                    {
                        settingsViewModel.Value.Dispose();
                    }
                }
                catch (Exception e)
                {
                    log.ErrorException("Couldn't shut down add-in app", e);
                }

                try
                {
                    // Invalidating makes Office re-query every ribbon getter, and those now return
                    // false because `enabled` is cleared. The method returns true even if shutdown
                    // or invalidation failed.
                    InvalidateRibbon();
                }
                catch (Exception e)
                {
                    log.ErrorException("Couldn't invalidate ribbon", e);
                }

                return true;
            }
        }

        /// <summary>
        /// Accepts a host whose major version is at least the configured minimum for its type; any
        /// other application type is unsupported.
        /// </summary>
        private bool IsOfficeVersionSupported(IOfficeApplicationInfo hostApp)
        {
            switch (hostApp.ApplicationType)
            {
                case OfficeApplicationType.Outlook:
                    return hostApp.ApplicationVersion.Major >= MinSupportedOutlookMajorVersion; // Outlook 2007, also known as Outlook 12
                case OfficeApplicationType.Word:
                    return hostApp.ApplicationVersion.Major >= MinSupportedWordMajorVersion; // Word 2007, also known as Word 12
            }

            return false;
        }

        /// <summary>
        /// Returns true when the `Release` value under the NDP v4 Full key in `HKLM` is at least
        /// 378389. Any failure, including a missing key or value, is logged and returns false.
        /// </summary>
        private bool CheckFor45DotVersion()
        {
            try
            {
                return (int)RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default)
                    .OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full")
                    .GetValue("Release") >= 378389;
            }
            catch(Exception e)
            {
                log.WarnException("Can't check for .Net 4.5", e);
                return false;
            }
        }


        #endregion

        #region Ribbon/ Menus

        /// <summary>
        /// Only sets up lazy holders. `xmlRibbon` reads `connectedApp` when first accessed, so
        /// `connectedApp` must already be set by then.
        /// </summary>
        private void InitRibbonConfiguration()
        {
            ribbonXmlDictionary = new Dictionary<XmlRibbonType, string>();

            ribbonConfiguration = new Lazy<XmlRibbonConfiguration<Connect>>(() => new XmlRibbonConfiguration<Connect>());

            xmlRibbon = new Lazy<XmlRibbonDictionary>(() => CreateXmlRibbonDictionary(connectedApp));
        }

        /// <summary>
        /// Failures are logged and not raised. With no `ribbonComponent` yet, the request only logs
        /// a warning, and the ribbon is not refreshed.
        /// </summary>
        private void InvalidateRibbon()
        {
            if (ribbonComponent != null)
            {
                try
                {
                    ribbonComponent.Invalidate();
                }
                catch (Exception e)
                {
                    log.WarnException("Couldn't invalidate ribbon.", e);
                }
            }
            else
            {
                log.Warn("Couldn't invalidate ribbon. RibbonComponent is null.");
            }
        }

        /// <summary>
        /// Used by click handlers. When disabled, the ribbon is refreshed so Office shows controls
        /// as the now-false getters report, and the caller stops.
        /// </summary>
        private bool InvalidateRibbonIfDisabled([System.Runtime.CompilerServices.CallerMemberName] string methodName = "")
        {
            if (!enabled)
            {
                log.Debug("Add-in is disabled -- ignoring " + methodName + " and invalidating ribbon.");
                InvalidateRibbon();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false while disabled, before startup completes, or on any error. It also returns
        /// false with no settings view model, when a strict update is installable, or for a claimed
        /// user.
        /// </summary>
        private bool GetChecksToggleButtonEnabled(OfficeApi.IRibbonControl control)
        {
            if (IgnoreIfDisabled()
                || IgnoreUntilStartupComplete())
            {
                return false;
            }

            return TryAndHaltOnError(() =>
            {
                // `&&` binds tighter than `||`, so this reads as: no view model, or (an update can
                // be installed and it is strict).
                if (SettingsViewModel == null || SettingsViewModel.CanInstallUpdate && SettingsViewModel.IsStrictUpdate)
                {
                    return false;
                }

                if (SettingsViewModel.LoggedInProfile?.UserProfileData?.IsClaimedUser == true)
                {
                    return false;
                }


                // Otherwise the toggle follows the ribbon view model's `IsChecksGroupEnabled`, and
                // a missing view model gives false.
                var viewModel = AddInApplication.GetRibbonViewModel(control);
                return viewModel != null && viewModel.IsChecksGroupEnabled;
            }, false, false);
        }

        public bool GetAllIssuesOutcomeButtonPressed(OfficeApi.IRibbonControl control)
        {
            if (IgnoreIfDisabled() || IgnoreUntilStartupComplete())
            {
                return false;
            }

            // Errors outside the inner try, such as looking up the view model, go to `Halt`.
            // Errors reading the settings are only logged and return false.
            return TryAndHaltOnError(() =>
            {
                var viewModel = AddInApplication.GetRibbonViewModel(control);

                // Only `OutcomeSettings` carry outcome filters; any other settings type reports
                // the button as not pressed.
                if (viewModel == null || !(viewModel.CheckingSettings is OutcomeSettings))
                {
                    return false;
                }
                
                try
                {
                    return viewModel.CheckingEnabled && ((OutcomeSettings)viewModel.CheckingSettings).IsAllOutcomeGroupsFilterEnabled;
                }
                catch (Exception e)
                {
                    log.Error("Couldn't get 'pressed' for All issues togglebutton. Tag == {0}", e);
                    return false;
                }
            }, false, false);
        }

        public bool GetOutcomeChecksButtonPressed(OfficeApi.IRibbonControl control)
        {
            if (IgnoreIfDisabled() || IgnoreUntilStartupComplete())
            {
                return false;
            }

            // Parsing the tag happens outside the inner try, so any exception from
            // `OutcomeFilter.Parse` goes to `Halt` and disables the add-in.
            return TryAndHaltOnError(() =>
            {
                var tag = control.Tag;
                var outcomeFilter = OutcomeFilter.Parse(tag);

                var viewModel = AddInApplication.GetRibbonViewModel(control);
                if (viewModel == null || !(viewModel.CheckingSettings is OutcomeSettings))
                {
                    return false;
                }
                try
                {
                    // Pressed only when checking is on and this tag's group is the one filter
                    // enabled.
                    return viewModel.CheckingEnabled && ((OutcomeSettings)viewModel.CheckingSettings).IsOnlyOutcomeGroupFilterEnabled(outcomeFilter);
                }
                catch (Exception e)
                {
                    log.Error(string.Format("Couldn't get 'pressed' for togglebutton. Tag == {0}", tag), e);
                    return false;
                }
            }, false, false);
        }

        public void AllIssuesOutcomeButtonClick(OfficeApi.IRibbonControl control, bool newEnabledValue, bool isFreemiumUser = false)
        {
            if (InvalidateRibbonIfDisabled())
            {
                return;
            }

            // Any error outside the inner try goes to `Halt` with no dialog.
            TryAndHaltOnError(() =>
            {
                var viewModel = AddInApplication.GetRibbonViewModel(control);

                if (viewModel != null)
                {
                    try
                    {
                        if (viewModel.CheckingSettings is OutcomeSettings)
                        {
                            // Freemium users, and users whose last state was an early
                            // subscription, also run `HideFreemiumClicked`. `Subscribe` is what
                            // starts the ReactiveUI command, since `Execute` alone does not run
                            // it.
                            if(isFreemiumUser || SettingsViewModel?.LastUserVoxState == VoxStateType.EarlyVoxSubscription)
                            {
                                viewModel.HideFreemiumClicked.Execute(Unit.Default).Subscribe();
                            }
                            // `ToggleAllApps` produces settings that are assigned back to the view
                            // model, and the click is tracked only after that assignment succeeds.
                            viewModel.CheckingSettings = ((OutcomeSettings)viewModel.CheckingSettings).ToggleAllApps(newEnabledValue);
                            viewModel.Tracking.TrackAllIssuesOutcomeButtonClicked(PlacementType.Ribbon);
                        }
                    }
                    catch (Exception e)
                    {
                        log.ErrorException(string.Format("Couldn't SET enabled value {0} for All issues", newEnabledValue), e);
                    }
                }
                else
                {
                    log.Error("Ribbon VM is null");
                    // With no view model the click cannot be applied, so the ribbon is refreshed
                    // to put the toggle back to what the getters report.
                    ribbonComponent.Invalidate();
                }
            }, false);
        }

        public void OutcomeChecksFilterButtonClick(OfficeApi.IRibbonControl control, bool newEnabledValue, bool isFreemiumUser = false)
        {
            if (InvalidateRibbonIfDisabled())
            {
                return;
            }

            TryAndHaltOnError(() =>
            {
                var tag = control.Tag;
                var outcomeFilter = OutcomeFilter.Parse(tag);

                var viewModel = AddInApplication.GetRibbonViewModel(control);

                if (viewModel != null)
                {
                    try
                    {
                        if (viewModel.CheckingSettings is OutcomeSettings)
                        {
                            // Strictness change is always requested here, and `newEnabledValue` is
                            // not passed to `ToggleOnlyGroupApp`; it only decides whether the
                            // click is tracked as a disable.
                            var checkStrictnessChange = true;
                            var isTrackAsDisabled = newEnabledValue == false;

                            if (isFreemiumUser || SettingsViewModel?.LastUserVoxState == VoxStateType.EarlyVoxSubscription)
                            {
                                viewModel.HideFreemiumClicked.Execute(Unit.Default).Subscribe();
                            }

                            // The filter parsed from the tag picks the group; settings that are
                            // not `OutcomeSettings` leave this click with no effect and no
                            // tracking.
                            viewModel.CheckingSettings = ((OutcomeSettings)viewModel.CheckingSettings).ToggleOnlyGroupApp(outcomeFilter, checkStrictnessChange);
                            viewModel.Tracking.TrackOutcomeButtonClicked(outcomeFilter, isTrackAsDisabled);
                        }
                    }
                    catch (Exception e)
                    {
                        log.ErrorException(string.Format("Couldn't SET 'pressed' property for togglebutton. Tag == {0}", tag), e);
                    }
                }
                else
                {
                    log.Error("Ribbon VM is null");
                    ribbonComponent.Invalidate();
                }
            }, false);
        }

        public void OutcomeChecksButtonClick(OfficeApi.IRibbonControl control, bool newEnabledValue)
        {
            if (InvalidateRibbonIfDisabled())
            {
                return;
            }

            TryAndHaltOnError(() =>
            {
                var tag = control.Tag;
                var outcomeFilter = OutcomeFilter.Parse(tag);

                var viewModel = AddInApplication.GetRibbonViewModel(control);

                if (viewModel != null)
                {
                    try
                    {
                        // Unlike the filter buttons, this works with any `CheckingSettings` type
                        // and passes the requested on or off state straight to `ToggleApp` and to
                        // tracking.
                        viewModel.CheckingSettings = viewModel.CheckingSettings.ToggleApp(outcomeFilter, newEnabledValue);
                        viewModel.Tracking.SetToggleApp(outcomeFilter, newEnabledValue);
                    }
                    catch (Exception e)
                    {
                        log.ErrorException(string.Format("Couldn't SET 'pressed' property for togglebutton. Tag == {0}", tag), e);
                    }
                }
                else
                {
                    log.Error("Ribbon VM is null");
                    ribbonComponent.Invalidate();
                }
            }, false);
        }

        public bool GetEnableToggleButtonEnabled(OfficeApi.IRibbonControl control)
        {
            if (IgnoreIfDisabled() || IgnoreUntilStartupComplete())
            {
                return false;
            }

            // The measurement scope covers the whole evaluation, including the blocking wait on
            // `CanExecute` below.
            using (ThreadUsageTracker.OneTimeMeasure())
            {
                return TryAndHaltOnError(() =>
                {
                    // Disabled when there is no settings view model or when a strict update can be
                    // installed, the same as the checks toggle.
                    if (SettingsViewModel == null || SettingsViewModel.CanInstallUpdate && SettingsViewModel.IsStrictUpdate)
                    {
                        return false;
                    }

                    var viewModel = AddInApplication.GetRibbonViewModel(control);
                    if (viewModel != null)
                    {
                        // The button enables whichever command a click would run next:
                        // `DisableChecking` while checking is on, `EnableChecking` while it is
                        // off. Rx `FirstOrDefault` blocks until `CanExecute` gives its first
                        // value.
                        if (viewModel.CheckingEnabled)
                        {
                            return viewModel.DisableChecking.CanExecute.FirstOrDefault();
                        }
                        else
                        {
                            return viewModel.EnableChecking.CanExecute.FirstOrDefault();
                        }
                    }

                    // Unlike the other getters, a missing ribbon view model leaves this button
                    // enabled.
                    return true;

                }, false, false);
            }
        }
        #endregion
    }
}
