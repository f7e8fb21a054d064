/*
 * Installs a downloaded add-in update from the settings view model and turns the outcome into a
 * localized message. A silent install runs only after the update's Windows, Office and .NET
 * constraints pass and a detect-mode run of the update reports it possible; otherwise the update
 * runs interactively. The pending update info is taken out of the user settings at the start and
 * put back only on a plain failure. While installing, a timer subscription animates dots on the
 * progress message until the finally block disposes it. The file also builds the command that
 * opens the logged-in user's profile page in a browser.
 */
using System;
using System.ComponentModel;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Utils;
using Elvera.Api.Interfaces;
using LanguageExt;
using ReactiveUI;
using static LanguageExt.Prelude;
using static LanguageExt.FSharp;

namespace Elvera.AddIn.UI.ViewModel
{
    using Resources = Elvera.AddIn.UI.Properties.Resources;

    public partial class SettingsViewModel : ReactiveObject, ISettingsViewModel
    {
        /// <summary>
        /// Returns the message to show. The update info is read before any try, but it is first
        /// dereferenced inside the outer try, so an exception there ends in the could-not-install
        /// message.
        /// </summary>
        private async Task<string> InstallUpdate(bool silent)
        {
            var currentUpdateInfo = userSettings.UpdateInfo;

            // Clearing the stored info keeps the same update from being offered again. It is
            // restored only by the failure path before the could-not-install return.
            userSettings.UpdateInfo = null;
            InstallingUpdates = true;
            InstalledUpdates = false;

            IDisposable subscription = null;
            log.Debug($"Running update, silent = {silent}");

            try
            {

                InstallingUpdatesMessage = Resources.Settings_InstallingUpdates;
                // StartWith makes the first tick fire at once instead of after 0.5 s. Scan ignores
                // the tick value and cycles a counter from the seed 0: ticks give 1, 2, 0, 1, …,
                // so the message shows "..", "...", ".", "..", and so on.
                subscription = Observable
                    .StartWith(Observable.Interval(TimeSpan.FromSeconds(0.5)), 0L)
                    .Scan(0, (cnt, acc) => cnt == 2 ? 0 : cnt + 1)
                    .Subscribe(cnt => {
                        var dots = cnt == 1 ? ".." : (cnt == 2 ? "..." : ".");
                        InstallingUpdatesMessage = Resources.Settings_InstallingUpdates + dots;
                    });

                try
                {
                    // An empty message means no constraint failed. The interactive path never sets
                    // it, so only the exit code decides there.
                    string constraintsErrorMessage = string.Empty;

                    // Try silent update
                    int? exitCode = null;
                    if (silent)
                    {
                        if (!currentUpdateInfo.CanCheckForSilentUpdate)
                        {
                            log.Debug("Trying to do a silent update while CanCheckForSilentUpdate == false -- aborting!");
                            // The flag is still set, so the silent check counts as done even
                            // though it was skipped.
                            currentUpdateInfo.HasCheckedForSilentUpdate = true;
                        }
                        else
                        {
                            // A Left carries the failure text and is copied into the string. A
                            // Right leaves the string empty.
                            Either<String, Unit> typedConstraintsErrorMessage = CheckConstraints(currentUpdateInfo.Constraints);
                            typedConstraintsErrorMessage.IfLeft(errorMessage => constraintsErrorMessage = errorMessage);

                            // An empty Left from CheckConstraints also passes here.
                            if (string.IsNullOrEmpty(constraintsErrorMessage))
                            {
                                log.Debug("Run /detectmode");
                                bool canCheckForSilentUpdate = await updateService.DetectSilentUpdatePossible(
                                    currentUpdateInfo.LocalUpdatePath, currentUpdateInfo.SHA1);
                                log.Debug($"Run /detectmode, result = {canCheckForSilentUpdate}");
                                currentUpdateInfo.HasCheckedForSilentUpdate = true;

                                if (canCheckForSilentUpdate)
                                {
                                    log.Debug("Run /silentupdatemode");
                                    exitCode = await updateService.RunUpdate(currentUpdateInfo.LocalUpdatePath,
                                        currentUpdateInfo.SHA1, true);
                                    log.Debug($"Run /silentupdatemode, exitCode = {exitCode}");
                                }
                                else
                                {
                                    log.Debug("NOT running /silentupdatemode -- reported not possible.");
                                }
                            }
                            else
                            {
                                // A failed constraint ends the silent attempt without running the
                                // update. The message is logged and the info restored below.
                                currentUpdateInfo.HasCheckedForSilentUpdate = true;
                            }
                        }
                    }
                    else
                    {
                        exitCode = await updateService.RunUpdate(currentUpdateInfo.LocalUpdatePath,
                            currentUpdateInfo.SHA1, false);
                    }

                    // Exit code 0 counts as success only if no constraint message was set.
                    if (exitCode == 0 && string.IsNullOrEmpty(constraintsErrorMessage))
                    {
                        log.Info("Successfully updated.");
                        InstalledUpdates = true;

                        return Resources.AutoUpdate_SuccessfullyInstalled;
                    }
                    // 1641 is treated as installed but needing a reboot, and it skips the
                    // constraint-message test.
                    if (exitCode == 1641)
                    {
                        log.Info("PC Reboot is requeired.");
                        InstalledUpdates = true;

                        return Resources.AutoUpdate_RebootRequired;
                    }

                    log.Error($"Constraints message: {constraintsErrorMessage}");
                    log.Error($"Update exit code == {exitCode}");
                    // Putting the info back lets the user retry the same update.
                    userSettings.UpdateInfo = currentUpdateInfo;

                    return Resources.AutoUpdate_CouldNotInstall;
                }
                catch (Win32Exception win32Exception)
                {

                    log.ErrorException("Error starting update process", win32Exception);

                    InstalledUpdates = false;
                    // Native error 2 is the Win32 file-not-found code. The installer is gone, so
                    // the info is dropped for good rather than restored. Other Win32 errors are
                    // rethrown to the outer catch, which leaves the info cleared.
                    if (win32Exception.NativeErrorCode == 2)
                    {
                        userSettings.UpdateInfo = null;
                        return Resources.AutoUpdate_InstallerNotFound;
                    }

                    throw;
                }
            }
            catch (Exception ex)
            {
                log.ErrorException("Error starting update process", ex);
                InstalledUpdates = false;
                return Resources.AutoUpdate_CouldNotInstall;
            }
            finally
            {
                // Runs on every return path, so the flag drops and the dot animation stops even on
                // early returns.
                InstallingUpdates = false;
                subscription?.Dispose();
            }
        }

        /// <summary>
        /// Checks Windows, then Office, then .NET, in that order, and returns the first failure as
        /// a formatted message. No constraints at all gives Right. If one field of a present
        /// constraint set is missing, ToEither("") yields an empty Left that skips the later
        /// checks, and the caller treats that as passing.
        /// </summary>
        private Either<String, Unit> CheckConstraints(Option<UpdateApiItemConstraints> constraintsOpt)
        {
            // Read once and shared by all three checks.
            var envInfo = diagnosticHelper.GetEnvironmentInfo(addInApplication.HostApplication);

            return constraintsOpt
                .ToEither("")
                .BiBind(
                    // has constraints
                    constraints =>
                        fs(constraints.Windows).ToEither("")
                            .Bind(windowsVersion =>
                            {
                                if (CheckWindowsVersion(windowsVersion, envInfo))
                                {
                                    // fs converts the F# option field so it can go on along the
                                    // Either chain.
                                    return fs(constraints.Office).ToEither("");
                                }
                                else
                                {
                                    // For example, a required version 10.0.17763 gives "Windows
                                    // 10.0.17763" in the message.
                                    var requiredWindowsVersionName = "Windows " + windowsVersion;
                                    return Either<string, Version>.Left(String.Format(Resources.AutoUpdate_Constraints_Windows, requiredWindowsVersionName));
                                }
                            })
                            .Bind(officeVersion =>
                            {
                                if (CheckOfficeVersion(officeVersion, envInfo))
                                {
                                    return fs(constraints.Dotnet).ToEither("");
                                }
                                else
                                {
                                    var requiredOfficeVersionName = "Office " + officeVersion;
                                    return Either<string, int>.Left(String.Format(Resources.AutoUpdate_Constraints_Office, requiredOfficeVersionName));
                                }
                            })
                            .Bind(dotnetRelease =>
                            {
                                if (CheckDotNetVersion(dotnetRelease, envInfo))
                                {
                                    // Reached only when all three present constraints are
                                    // satisfied.
                                    return Right<String, Unit>(Unit.Default);
                                }

                                var requiredDotnetVersionName = ".NET Framework (release " + dotnetRelease + ")";
                                return Either<string, Unit>.Left(String.Format(Resources.AutoUpdate_Constraints_DotNet, requiredDotnetVersionName));
                            }),
                    // nothing -- always OK
                    _ => Right<String, Unit>(Unit.Default)
                );
        }

        private bool CheckDotNetVersion(int requiredDotnetRelease, EnvironmentInfo envInfo)
        {
            int currentDotnetRelease = envInfo.DotNetReleaseNumber;
            log.Info($"Checking DotNet. Current: {currentDotnetRelease}. Required: {requiredDotnetRelease}");
            // The release number is compared as a plain integer. An equal value passes, so 461808
            // against a required 461808 is true.
            return currentDotnetRelease >= requiredDotnetRelease;
        }

        private bool CheckWindowsVersion(Version requiredWindowsVersion, EnvironmentInfo envInfo)
        {
            // new Version throws on a malformed string. The exception leaves CheckConstraints, and
            // InstallUpdate's outer catch reports it as could-not-install.
            var currentWindowsVersion = new Version(envInfo.OsVersionBuild);
            log.Info($"Checking Windows. Current: {currentWindowsVersion}. Required: {requiredWindowsVersion}");
            // Version compares components in order, and an undefined component sorts below 0. So
            // "10.0" is lower than a required 10.0.0 and fails.
            return currentWindowsVersion >= requiredWindowsVersion;
        }

        private bool CheckOfficeVersion(Version requiredOfficeVersion, EnvironmentInfo envInfo)
        {
            var currentOfficeVersion = new Version(envInfo.OfficeFileVersion);
            log.Info($"Checking Office. Current: {currentOfficeVersion}. Required: {requiredOfficeVersion}");
            return currentOfficeVersion >= requiredOfficeVersion;
        }


        /// <summary>
        /// Builds the command that opens the profile page for the given redirect target. Its
        /// can-execute stream follows LoggedInProfile and is observed on the passed scheduler.
        /// </summary>
        private ReactiveCommand CreateGoToProfileButton(EditorRedirectParams redirectTo, IScheduler scheduler, IPlatformService platformService, IEndpointsApiClient endpointsApi)
        {
            var goToProfileCommand = ReactiveCommand.CreateFromTask(
                async () =>
                {
                    // Copied to a local so the null check and the URL building see the same
                    // profile.
                    var loggedInProfile = LoggedInProfile;
                    if (loggedInProfile != null)
                    {
                        platformService.OpenUrlInBrowser(
                            endpointsApi.GetProfileUrl(redirectTo, loggedInProfile?.UserProfileData?.UserId));
                    }
                    // The yield only gives the lambda an await so it compiles as async.
                    await Task.Yield();
                },
                this.WhenAny(
                        x => x.LoggedInProfile,
                        x =>
                        {
                            var loggedInProfile = x.GetValue();
                            // Enabled only for a profile with user data that has an active
                            // subscription or is freemium.
                            return loggedInProfile != null && loggedInProfile.UserProfileData != null &&
                                   (loggedInProfile.UserProfileData.HasActiveSubscription ||
                                    loggedInProfile.UserProfileData.IsFreemium);
                        })
                    .StartWith(new[] {LoggedInProfile != null})
                    .ObserveOn(scheduler));

            return goToProfileCommand;
        }
    }
}
