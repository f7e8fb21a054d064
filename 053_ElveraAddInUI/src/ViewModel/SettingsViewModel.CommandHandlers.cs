/*
 * Command handlers for the settings view model: social, OAuth, cookie, Google-token and password
 * sign-in, sign-out, updates, proxy settings and the upgrade page. Each sign-in handler resets the
 * sign-in status subject to OK and pushes null to the social-errors subject. It then rewrites the
 * stored credentials on userSettings and awaits Save before handing new credentials to
 * addInApplication. Last, it clears IsDirty; sign-out instead sets IsDirty.
 */
namespace Elvera.AddIn.UI.ViewModel {
    using System;
    using System.Reactive;
    using System.Reactive.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Elvera.AddIn.Interfaces;
    using Elvera.AddIn.Model;
    using Elvera.AddIn.UI.Resources;
    using Elvera.AddIn.UI.View;
    using Elvera.AddIn.Utils;
    using Elvera.Api.Interfaces;
    using Elvera.Logging;
    using Elvera.Tracking;
    using Microsoft.FSharp.Core;
    using Ninject;
    using ReactiveUI;

    public partial class SettingsViewModel : ReactiveObject, ISettingsViewModel, IViewModel, System.ComponentModel.INotifyPropertyChanged, ReactiveUI.INotifyPropertyChanging, System.IDisposable {
        private sealed partial class CommandHandlers {
            /// <summary>
            /// A param of "facebook" selects Facebook. Any other value, null included, selects
            /// Google for both the error text and the sign-in type.
            /// </summary>
            internal async Task SocialSignInAsync(object param) {
                viewModel.signInStatusSubject.OnNext(SignInStatus.OK);
                viewModel.socialSigninErrorsSubject.OnNext(null);
                // With a browser version of 10, the handler reports UPGRADE_BROWSER with the
                // provider name and returns before any browser setting is written.
                if (BrowserUtils.GetBrowserVersion() < 11) {
                    string provider = param?.ToString() == "facebook" ? "Facebook" : "Google";
                    viewModel.SocialSignInError("UPGRADE_BROWSER", provider);
                    return;
                }
                // Per the log text, the first call targets HKCU and the second HKLM. Only a
                // failure of the first call aborts, reporting SET_IE11_MANUALLY. A failure of the
                // second is logged at debug level and ignored.
                try {
                    BrowserUtils.SetWebBrowserVersionIE11(false, null);
                } catch (Exception ex) {
                    viewModel.log.WarnException("Can't set IE11 version of WebBrowser in HKCU", ex);
                    viewModel.SocialSignInError("SET_IE11_MANUALLY", string.Empty);
                    return;
                }
                try {
                    BrowserUtils.SetWebBrowserVersionIE11(true, null);
                } catch (Exception ex) {
                    viewModel.log.DebugException("Can't set IE11 version of WebBrowser in HKLM, move forward", ex);
                }
                SocialSigninType signinType = param?.ToString() == "facebook" ? SocialSigninType.Facebook : SocialSigninType.Google;
                socialSigninWindow.ShowAndActivate(new Action<SocialSigninWindow>(x => x.Navigate(signinType)), true);
                // Early returns above finish without reaching this yield, so those paths complete
                // synchronously.
                await Task.Yield();
            }

            internal async Task SignInWithOAuthAsync(Tuple<string, string> tokens) {
                viewModel.signInStatusSubject.OnNext(SignInStatus.OK);
                viewModel.socialSigninErrorsSubject.OnNext(null);
                // Item1 is the authorization code and Item2 the code verifier.
                string code = tokens.Item1;
                string codeVerifier = tokens.Item2;
                // Both stored credential kinds are cleared and saved before the OAuth credentials
                // are passed on, so the saved settings hold no earlier password or token
                // credentials.
                userSettings.UserAccountCredentials = null;
                userSettings.UserAccountTokenCredentials = null;
                await userSettings.Save();
                addInApplication.SetUserOAuthCredentials(new UserAccountOAuthCredentials {
                    Code = code,
                    CodeVerifier = codeVerifier,
                    TDIToken = userSettings?.TDI
                });
                viewModel.IsDirty = false;
                await Task.Yield();
            }

            internal async Task SignInWithCookiesAsync(Tuple<string, string, string, SigninType> cookiesTuple) {
                viewModel.signInStatusSubject.OnNext(SignInStatus.OK);
                viewModel.socialSigninErrorsSubject.OnNext(null);
                // A null tuple or null items become empty strings, so Create always receives three
                // non-null cookie values.
                string firstCookie = cookiesTuple?.Item1 ?? string.Empty;
                string secondCookie = cookiesTuple?.Item2 ?? string.Empty;
                string thirdCookie = cookiesTuple?.Item3 ?? string.Empty;
                userSettings.UserAccountCredentials = null;
                // The same Create call runs twice, once for the saved settings and once for the
                // application, giving each its own instance built from identical values.
                userSettings.UserAccountTokenCredentials = UserAccountTokenCredentials.Create(string.Empty, null, firstCookie, secondCookie, thirdCookie);
                await userSettings.Save();
                addInApplication.SetAuthTokenCredentials(UserAccountTokenCredentials.Create(string.Empty, null, firstCookie, secondCookie, thirdCookie));
                viewModel.IsDirty = false;
                await Task.Yield();
            }

            internal async Task SignInWithGoogleTokenAsync(object token) {
                viewModel.signInStatusSubject.OnNext(SignInStatus.OK);
                viewModel.socialSigninErrorsSubject.OnNext(null);
                string accessToken = token?.ToString() ?? string.Empty;
                userSettings.UserAccountCredentials = null;
                userSettings.UserAccountTokenCredentials = null;
                await userSettings.Save();
                addInApplication.SetUserGoogleCredentials(new UserAccountGoogleCredentials {
                    AccessToken = accessToken
                });
                viewModel.IsDirty = false;
                await Task.Yield();
            }

            internal async Task SignInAsync() {
                // An invalid username returns here without updating either subject.
                if (!viewModel.ValidateUsername(viewModel.Username)) {
                    return;
                }
                if (string.IsNullOrEmpty(viewModel.Password)) {
                    // An empty or null password reports EmptyPassword and stops before any
                    // settings change.
                    viewModel.signInStatusSubject.OnNext(SignInStatus.EmptyPassword);
                    viewModel.socialSigninErrorsSubject.OnNext(null);
                    return;
                }
                viewModel.signInStatusSubject.OnNext(SignInStatus.OK);
                viewModel.socialSigninErrorsSubject.OnNext(null);
                userSettings.UserAccountCredentials = null;
                // Unlike the other sign-in paths, token credentials are replaced by CleanTokens
                // for this username rather than set to null.
                userSettings.UserAccountTokenCredentials = UserAccountTokenCredentials.CleanTokens(viewModel.Username, null);
                await userSettings.Save();
                addInApplication.SetUserCredentials(new UserAccountCredentials {
                    Username = viewModel.Username,
                    Password = viewModel.Password,
                    TDIToken = userSettings?.TDI
                });
                viewModel.IsDirty = false;
            }

            internal async Task SignOutAsync() {
                // Sign-out passes null credentials and leaves userSettings untouched. It sets
                // IsDirty, the reverse of the sign-in handlers.
                addInApplication.SetUserCredentials(null);
                viewModel.IsDirty = true;
                await Task.Yield();
            }

            internal async Task RunUpdateAsync(object arg) {
                // The cast throws for a non-string argument, while null passes and takes the
                // non-silent branch. "silent" calls RunUpdate(true, false), and anything else
                // calls RunUpdate(false, true).
                if ((string)arg == "silent") {
                    await viewModel.RunUpdate(true, false);
                } else {
                    await viewModel.RunUpdate(false, true);
                }
            }

            internal async Task SaveProxySettingsAsync() {
                // The credentials object is replaced with the current username, password and
                // domain fields even when IsUsingProxyCredentials is false. The tracking call
                // records that flag.
                viewModel.userSettings.UseUserProxySettingsCredentials = viewModel.IsUsingProxyCredentials;
                viewModel.IsPoxyCredentialChanged = false;
                viewModel.userSettings.UserProxySettingsCredentials = new UserProxySettingsCredentials {
                    Username = viewModel.ProxyCredentialsUsername,
                    Password = viewModel.ProxyCredentialsPassword,
                    Domain = viewModel.ProxyCredentialsDomain
                };
                viewModel.tracking.TrackSettingClickedProxySettings(viewModel.IsUsingProxyCredentials);
                await Task.Yield();
            }

            internal async Task OpenUpgradePageAsync(object campaignParams) {
                IUserProfile profile = viewModel.LoggedInProfile;
                // Without a logged-in profile no page is opened.
                if (profile != null) {
                    // Only auto-login profiles fetch a limited auth key from the spellchecking
                    // API's auth session; other profiles pass None.
                    FSharpOption<string> authKey = profile.UserFeatures.IsAutoLogin
                        ? await addInApplication.SpellcheckingApi.Value.AuthSession.GetLimitedAuthKey()
                        : FSharpOption<string>.None;
                    // A null campaignParams becomes an empty string.
                    platformService.OpenUrlInBrowser(endpointsApi.GetUpgradeUrl(profile?.UserProfileData?.UserId, authKey, campaignParams?.ToString() ?? string.Empty, string.Empty));
                }
                await Task.Yield();
            }
        }
    }
}
