/*
 * Runs the async work behind the settings commands: checking for and downloading add-in updates,
 * signing out, opening upgrade pages and starting sign-in. The update check writes a
 * LocalUpdateInfo into user settings and then runs the DownloadUpdate command. That command's
 * handler reads the installer URL back from the same record and replaces the record with a copy
 * that carries the local file path. HasCheckedForUpdates, AlreadyUpToDate and DownloadingUpdates
 * are set around these steps so the view can show progress. Sign-out clears local settings and
 * credentials before the remote logout, and saves settings whether or not the logout succeeds.
 */
namespace Elvera.AddIn.UI.ViewModel
{
    using System;
    using System.Threading.Tasks;
    using ReactiveUI;
    using Elvera.AddIn.Interfaces;
    using Elvera.Api.Interfaces;
    using Elvera.Batteries;
    using LanguageExt;
    using Microsoft.FSharp.Core;
    using Elvera.AddIn.UI.View;
    using System.Reactive.Linq;
    using System.Reactive.Threading.Tasks;
    using Elvera.Auth.AuthApi;


    public partial class SettingsViewModel : ReactiveObject, Elvera.AddIn.Interfaces.ISettingsViewModel
    {
        private async Task CheckForUpdatesHandler(object showMessageOrNull)
        {
            // check for Elvera update
            this.HasCheckedForUpdates = false;
            // Both flags are reset before the try block, so a failed check leaves AlreadyUpToDate
            // false. The catch swallows every exception, so HasCheckedForUpdates still ends up
            // true.
            this.AlreadyUpToDate = false;
            try
            {
                // A null or non-bool argument counts as true and is tracked as a click. The
                // automatic check passes false, so it is not tracked.
                if ((showMessageOrNull as bool?) ?? true)
                {
                    this.tracking.TrackSettingClickedCheckForUpdates();
                }

                var userInfo = this.GetUserInfo();
                var envInfo = this.diagnosticHelper.GetEnvironmentInfo(this.hostApplication);
                var update = await this.updateService.CheckForUpdates(userSettings.InstallationFailed, userSettings.LoadingFailed, userInfo, envInfo);
                if (update != null)
                {
                    var existingUpdate = this.userSettings.UpdateInfo;
                    // The download is skipped when the stored record has the same installer URL
                    // and a non-empty local path, so the file already on disk is reused.
                    if (existingUpdate?.UpdateUrl != null &&
                        existingUpdate.UpdateUrl == update.InstallerUrl &&
                        !string.IsNullOrEmpty(existingUpdate.LocalUpdatePath))
                    {
                        log.Info("An update is already downloaded.");
                    }
                    else
                    {
                        log.Info("Starting update download...");
                        // This record must be stored before DownloadUpdate runs, because
                        // DownloadUpdateFromSettings takes its URL from it. LocalUpdatePath stays
                        // null until the download finishes.
                        this.userSettings.UpdateInfo = new LocalUpdateInfo
                        {
                            NewVersion = update.Version,
                            Constraints = LanguageExt.FSharp.fs(update.Constraints),
                            UpdateUrl = update.InstallerUrl,
                            HasCheckedForSilentUpdate = false,
                            SHA1 = update.Sha1,
                            IsStrictSeverity = false,
                            LocalUpdatePath = null,
                            CanCheckForSilentUpdate = true
                        };

                        // FirstAsync completes on the command's first result, so this await ends
                        // once the download handler has finished.
                        await this.DownloadUpdate.Execute().FirstAsync().ToTask();
                    }
                }
                else
                {
                    // A null result means no newer version, so any stored update record is
                    // dropped.
                    this.userSettings.UpdateInfo = null;
                    this.AlreadyUpToDate = true;
                }
            }
            catch (Exception ex)
            {
                log.Warn("Couldn't check for updates", ex);
            }

            this.HasCheckedForUpdates = true;
        }

        private async void AutomaticUpdateCheck()
        {
            if (!this.InstalledUpdates)
            {
                // Passing false keeps this background check out of click tracking. AlreadyUpToDate
                // is cleared afterwards so an automatic check does not leave the up-to-date state
                // showing.
                await this.CheckForUpdates.Execute(false).FirstAsync().ToTask();

                this.AlreadyUpToDate = false;
            }
        }

        private async Task DownloadUpdateFromSettings()
        {
            this.DownloadingUpdates = true;
            // With no stored URL nothing is downloaded, but DownloadingUpdates is still switched
            // on and then off.
            var url = this.userSettings.UpdateInfo?.UpdateUrl;
            try
            {
                if (url != null)
                {
                    var update = this.updateService.DownloadUpdate(url, this.userSettings.PreviousUpdateFilePath);
                    string localUpdatePath;
                    // Progress values reach UpdateDownloadProgress only until the local path is
                    // available; after that the subscription is disposed.
                    using (update.PercentDownloaded.Subscribe(this.UpdateDownloadProgress))
                    {
                        localUpdatePath = await update.LocalDownloadPath;
                    }

                    var updateInfo = this.userSettings.UpdateInfo;
#pragma warning disable SA_SPECIAL
                    // The record is rebuilt rather than edited in place. Every field is copied,
                    // the downloaded path is added, and HasCheckedForSilentUpdate is set back to
                    // false.
                    this.userSettings.UpdateInfo = new LocalUpdateInfo
                        {
                            NewVersion = updateInfo.NewVersion,
                            Constraints = updateInfo.Constraints,
                            IsStrictSeverity = updateInfo.IsStrictSeverity,
                            UpdateUrl = updateInfo.UpdateUrl,
                            SHA1 = updateInfo.SHA1,
                            LocalUpdatePath = localUpdatePath,
                            CanCheckForSilentUpdate = updateInfo.CanCheckForSilentUpdate,
                            HasCheckedForSilentUpdate = false
                        };
#pragma warning restore SA_SPECIAL
                }
            }
            catch (Exception ex)
            {
                log.Warn($"Error downloading update: {ex}");
            }
            finally
            {
                // The finally block clears the flag even when the download throws.
                this.DownloadingUpdates = false;
            }
        }

        private async Task SignOutFromSettings()
        {
            this.userSettings.GetUserId();
            // The tokens are read into locals before the settings are reset, and the logout below
            // uses these copies.
            var credentials = this.userSettings.UserAccountTokenCredentials;
            var authToken = credentials?.AuthToken;
            var csrfToken = credentials?.CSRFToken;
            var tdiToken = credentials?.TDIToken;

            this.userSettings.ResetUserSettings(Username);

            this.addInApplication.SetUserCredentials(null);

            try
            {
                // The remote logout happens only when an auth token exists. If it throws, settings
                // are still saved, and then the exception reaches the caller.
                if (!string.IsNullOrEmpty(authToken))
                {
                    await this.authApiClient.FlatLogOut(authToken, csrfToken, tdiToken);
                }
            }
            finally
            {
                await this.userSettings.Save();
            }
        }

        private async Task NavigateToUpgradePageHandler(object campaign_params)
        {
            var profile = this.LoggedInProfile;

            if (profile != null)
            {
                // Subscribers are sent to their subscription profile page; everyone else goes to
                // the upgrade page.
                if (profile.UserProfileData?.HasActiveSubscription ?? false)
                {
                    this.platformService.OpenUrlInBrowser(
                        this.endpointsApi.GetProfileUrl(
                            EditorRedirectParams.EditorSubscription,
                            profile?.UserProfileData?.UserId));
                }
                else
                {
                    FSharpOption<string> sharedAuthKey;

                    // For auto-login users a limited auth key is fetched and put in the upgrade
                    // URL; other users get None. A null campaign_params becomes an empty string.
                    if (profile.UserFeatures.IsAutoLogin)
                    {
                        sharedAuthKey = await addInApplication.SpellcheckingApi.Value.AuthSession.GetLimitedAuthKey();
                    }
                    else
                    {
                        sharedAuthKey = FSharpOption<string>.None;
                    }

                    this.platformService.OpenUrlInBrowser(this.endpointsApi.GetUpgradeUrl(profile?.UserProfileData?.UserId, sharedAuthKey, campaign_params?.ToString() ?? string.Empty, string.Empty));
                }
            }
        }

        private async Task OAuthSignInOpenBrowserHandler()
        {
            this.ClearError();

            // With browser sign-in the embedded window is closed and the browser command runs;
            // otherwise the embedded window is shown and activated.
            if (this.addInApplication.UnifiedSigninType == UnifiedSigninTypes.Browser)
            {
                this.unifiedSignInWindow.Close();
                await this.OAuthSignInOpenBrowser.Execute().ToTask();
            }
            else
            {
                this.unifiedSignInWindow.ShowAndActivate(null, false);
            }

            await Task.Yield();
        }

        /// <summary>
        /// StartWith emits a default status first, so a subscriber gets a pair at once, paired with
        /// the sign-in type, before any real session status arrives.
        /// </summary>
        private IObservable<Tuple<SigninType, SessionStatus<AuthSessionStatus>>> SigninWithSessionStatus(
            IObservableProperty<SessionStatus<AuthSessionStatus>> currentSessionStatus,
            SigninType st)
            => currentSessionStatus
                .StartWith(default(SessionStatus<AuthSessionStatus>))
                .Select(sess => Tuple.Create(st, sess));

        /// <summary>
        /// The settings-window and goals-window handlers differ only in the tracking call made
        /// before the shared upgrade logic.
        /// </summary>
        private async Task NavigateToUpgradePageSettingsWindowHandler(object campaign_params)
        {
            this.tracking.TrackSettingsGetPremiumClicked();
            await this.NavigateToUpgradePageHandler(campaign_params);
        }

        private async Task NavigateToUpgradePageGoalsWindowHandler(object campaign_params)
        {
            this.tracking.TrackGoalsGoPremiumClicked();
            await this.NavigateToUpgradePageHandler(campaign_params);
        }

        /// <summary>
        /// Returns a callback that navigates a given window to this sign-in type.
        /// </summary>
        private static Action<SocialSigninWindow> NavigateSocialSignin(SocialSigninType signinType)
            => window => window.Navigate(signinType);
    }
}
