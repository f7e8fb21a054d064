using System;
using Elvera.Desktop.Attachment.Settings;
using Elvera.Desktop.Attachment.BlockList;
using Elvera.Desktop.Core;
using Elvera.Desktop.Main.Controllers.AssistantMode;
using Elvera.Desktop.UI.Onboarding;
using Elvera.Desktop.Services.AppUpdater;
using Elvera.Services.Auth.Data;
using Elvera.Services.Auth.Interfaces;
using Elvera.Services.Common.Interfaces;
using Elvera.Services.CoreApi.Enums;
using Elvera.Services.CoreApi.Interfaces;
using Elvera.Services.IxtaVia.Models;
using Elvera.Services.Premium;
using Elvera.UI.Classic.Settings.Interfaces;
using Elvera.Services.DataApi;
using Elvera.Services.OAuth2.Models;
using Elvera.Utils;
using LanguageExt;
using Microsoft.Win32;

namespace Elvera.Desktop.Main.Settings
{
    /// <summary>
    /// The services' settings as the desktop app's settings file gives them; what the services
    /// store is written back to the file.
    /// </summary>
    public sealed class DesktopSettingsProvider : IAuthSettingsProvider, IDapiSettingsProvider, ICapiBasicSettingsProvider,
        ICoreSettingsProvider, IAppIdentityProvider, IUpdaterSettingsProvider, ICapiSettingsProvider, ICommonSettingsProvider,
        IPremiumSettingsProvider, IAssistantModeSettingsStorage, IDialectViewModel, IOnboardingSettingsProvider,
        Elvera.Desktop.Services.AppIdentity.IAppIdentityProvider, IEnterpriseSecuritySettingsProvider
    {
        private const string WebView2ClientKey =
            @"SOFTWARE\WOW6432Node\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";

        public DesktopSettingsProvider(DesktopSettings settings, string dataFolder)
        {
            Settings = settings;
            InstallerDownloadPath = System.IO.Path.Combine(dataFolder, "Updates");
        }

        public DesktopSettings Settings { get; }

        public string AuthBaseUrl => Settings.AuthServerUrl + "/auth";

        public string SignInUrl => AuthBaseUrl + "/signin";

        public string SignUpUrl => SignInUrl;

        public string BlockedBaseUrl => Settings.AuthServerUrl + "/blocked";

        public string OAuth2BaseUrl => Settings.AuthServerUrl + "/oauth2/";

        public string DapiBaseUrl => Settings.AuthServerUrl + "/dapi/";

        public string ClientId => Settings.ClientId;

        public string Origin => "https://desktop.elvera.app";

        public Version ClientVersion => Version.Parse(Settings.ClientVersion);

        public string ContainerId => Settings.ContainerId;

        public string Tdi => Settings.Tdi;

        public string ElveraEnrollmentToken => Settings.ElveraEnrollmentToken;

        public Option<string> ReferralContainerId => Prelude.Optional(Settings.ReferralContainerId);

        public bool DocsDisabled => Settings.DocsDisabled;

        public Uri WebOnboardingLocation => new Uri(new Uri(Settings.WebPagesUrl), "onboarding");

        /// <summary>
        /// The web onboarding's protocol that the app speaks; the page must speak its major version.
        /// </summary>
        public Version WebOnboardingVersion { get; } = new Version(1, 0);

        public bool ShowOnboardingOnAppStart
        {
            get => Settings.ShowOnboardingOnAppStart;
            set
            {
                Settings.ShowOnboardingOnAppStart = value;
                Settings.Save();
            }
        }

        public bool ShowMiniHubOnAppStart
        {
            get => Settings.ShowMiniHubOnAppStart;
            set
            {
                Settings.ShowMiniHubOnAppStart = value;
                Settings.Save();
            }
        }

        public bool IsBramemexTokenMigrated => true;

        /// <summary>
        /// A session's device id stays the device's after the session ends.
        /// </summary>
        public UserAccountCredentials UserAccountCredentials
        {
            get => Settings.UserAccountCredentials;
            set
            {
                Settings.UserAccountCredentials = value;
                if (!string.IsNullOrEmpty(value?.TdiToken))
                {
                    Settings.Tdi = value.TdiToken;
                }

                Settings.Save();
            }
        }

        public OAuth2Tokens OAuth2Tokens
        {
            get => Settings.OAuth2Tokens;
            set
            {
                Settings.OAuth2Tokens = value;
                Settings.Save();
            }
        }

        public DateTime LastSignOutTimestamp
        {
            get => Settings.LastSignOutTimestamp;
            set
            {
                Settings.LastSignOutTimestamp = value;
                Settings.Save();
            }
        }

        public bool IsCapiLoggingEnabled
        {
            get => Settings.IsCapiLoggingEnabled;
            set
            {
                Settings.IsCapiLoggingEnabled = value;
                Settings.Save();
            }
        }

        public bool EnableHighlightsExtraLogging
        {
            get => Settings.EnableHighlightsExtraLogging;
            set
            {
                Settings.EnableHighlightsExtraLogging = value;
                Settings.Save();
            }
        }

        /// <summary>
        /// The desktop app shows its native onboarding.
        /// </summary>
        public Option<OnboardingType> ExperimentationOnboardingType => OnboardingType.Native;

        public bool CheckForUpdates => Settings.CheckForUpdates;

        public Uri CapiUrl => new Uri(Settings.CapiUrl);

        public bool DlpEnabled => false;

        public DlpConfiguration DlpConfiguration { get; } = new DlpConfiguration();

        public string PreferredBrowser => Settings.PreferredBrowser;

        /// <summary>
        /// Kept in the file by "executable|domain".
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<ScopeKey, string> AssistantModes
        {
            get => System.Linq.Enumerable.ToDictionary(Settings.AssistantModes,
                pair => new ScopeKey(NullIfEmpty(pair.Key.Split('|')[0]), NullIfEmpty(pair.Key.Split('|')[1])), pair => pair.Value);
            set
            {
                Settings.AssistantModes = System.Linq.Enumerable.ToDictionary(value,
                    pair => pair.Key.ExecutableName + "|" + pair.Key.Domain, pair => pair.Value);
                Settings.Save();
            }
        }

        public int UpgradeCardDismissCount
        {
            get => Settings.UpgradeCardDismissCount;
            set
            {
                Settings.UpgradeCardDismissCount = value;
                Settings.Save();
            }
        }

        public DateTime UpgradeCardDismissLastTime
        {
            get => Settings.UpgradeCardDismissLastTime;
            set
            {
                Settings.UpgradeCardDismissLastTime = value;
                Settings.Save();
            }
        }

        public bool InlineFreePremiumUpgradeCardAcknowledged
        {
            get => Settings.InlineFreePremiumUpgradeCardAcknowledged;
            set
            {
                Settings.InlineFreePremiumUpgradeCardAcknowledged = value;
                Settings.Save();
            }
        }

        public Dialect Dialect
        {
            get => Settings.Dialect;
            set
            {
                Settings.Dialect = value;
                Settings.Save();
            }
        }

        public System.Collections.Generic.IEnumerable<Dialect> ValidDialects =>
            (Dialect[])Enum.GetValues(typeof(Dialect));

        public Uri LatestVersionFeedUrl => new Uri(new Uri(Settings.ApiUrl), "update/desktop");

        public string InstallerDownloadPath { get; }

        private static string NullIfEmpty(string value) => string.IsNullOrEmpty(value) ? null : value;

        public bool IsWebView2Installed
        {
            get
            {
                try
                {
                    using var key = Registry.LocalMachine.OpenSubKey(WebView2ClientKey);
                    return !string.IsNullOrEmpty(key?.GetValue("pv") as string);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
