using System;
using System.Collections.Generic;
using System.IO;
using Elvera.Services.Auth.Data;
using Elvera.Services.OAuth2.Models;
using Newtonsoft.Json;

namespace Elvera.Desktop.Main.Settings
{
    /// <summary>
    /// The desktop app's settings and what it keeps between runs, in one JSON file: the services'
    /// addresses (127.0.0.1 unless the file says otherwise), the sign-in's tokens, the feature
    /// switches and the user's choices. Missing values take their defaults.
    /// </summary>
    public sealed class DesktopSettings
    {
        private static readonly JsonSerializerSettings _json = new JsonSerializerSettings
        {
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            Formatting = Formatting.Indented,
        };

        private readonly object _lock = new object();

        [JsonIgnore]
        public string FilePath { get; private set; }

        public string AuthServerUrl { get; set; } = "http://127.0.0.1:5871";

        public string CapiUrl { get; set; } = "ws://127.0.0.1:5873/freews";

        public string GnarUrl { get; set; } = "http://127.0.0.1:5870/gnar/";

        /// <summary>
        /// Where the metrics go (statsd over HTTP).
        /// </summary>
        public string StatsUrl { get; set; } = "http://127.0.0.1:5870/statsc/stats";

        /// <summary>
        /// The add-in API stand-in's base: the update feed under update/, the business service under gb/.
        /// </summary>
        public string ApiUrl { get; set; } = "http://127.0.0.1:5872/";

        public string BugReportingUrl { get; set; } = "http://127.0.0.1:5872/bugs";

        public string ClientId { get; set; } = "desktop";

        public string ClientVersion { get; set; } = "1.0.0.0";

        public string ContainerId { get; set; } = Guid.NewGuid().ToString("N");

        /// <summary>
        /// The container of the install that referred this one; null when none did.
        /// </summary>
        public string ReferralContainerId { get; set; }

        /// <summary>
        /// The device's id at the auth service, kept from its sessions; null until it has one.
        /// </summary>
        public string Tdi { get; set; }

        /// <summary>
        /// Set when an organization enrolled this install.
        /// </summary>
        public string ElveraEnrollmentToken { get; set; }

        /// <summary>
        /// The organization turned off documents in the editor.
        /// </summary>
        public bool DocsDisabled { get; set; }

        /// <summary>
        /// The onboarding shows at the next start: the first one.
        /// </summary>
        public bool ShowOnboardingOnAppStart { get; set; } = true;

        /// <summary>
        /// The MiniHub shows at a start that shows no onboarding.
        /// </summary>
        public bool ShowMiniHubOnAppStart { get; set; } = true;

        /// <summary>
        /// The web site's pages for the app: the onboarding's web page (onboarding, shown where the
        /// feature switches ask for it) and those that follow the app's flows.
        /// </summary>
        public string WebPagesUrl { get; set; } = "https://www.elvera.example/desktop/";

        public UserAccountCredentials UserAccountCredentials { get; set; }

        public OAuth2Tokens OAuth2Tokens { get; set; }

        public DateTime LastSignOutTimestamp { get; set; }

        public bool IsCapiLoggingEnabled { get; set; }

        public bool EnableHighlightsExtraLogging { get; set; }

        public bool IsTouchTypistEnabled { get; set; } = true;

        public uint TouchTypistAccessibilityAnnouncements { get; set; }

        public bool CheckForUpdates { get; set; } = true;

        public string PreferredBrowser { get; set; } = "";

        public int UpgradeCardDismissCount { get; set; }

        /// <summary>
        /// The assistant's mode the user chose, by "executable|domain".
        /// </summary>
        public Dictionary<string, string> AssistantModes { get; set; } = new Dictionary<string, string>();

        public DateTime UpgradeCardDismissLastTime { get; set; }

        public bool InlineFreePremiumUpgradeCardAcknowledged { get; set; }

        /// <summary>
        /// The English the user writes in.
        /// </summary>
        public Elvera.Services.CoreApi.Enums.Dialect Dialect { get; set; }

        /// <summary>
        /// Where the assets (tone emoji, logos) are downloaded from.
        /// </summary>
        public string AssetsUrl { get; set; } = "http://127.0.0.1:5872/assets/";

        /// <summary>
        /// Feature gates by name, on or off; a gate not named is off.
        /// </summary>
        public Dictionary<string, bool> Features { get; set; } = new Dictionary<string, bool>();

        public static DesktopSettings Load(string filePath)
        {
            var settings = File.Exists(filePath)
                ? JsonConvert.DeserializeObject<DesktopSettings>(File.ReadAllText(filePath), _json) ?? new DesktopSettings()
                : new DesktopSettings();
            settings.FilePath = filePath;
            return settings;
        }

        /// <summary>
        /// Writes the file; settings loaded from nowhere stay in memory.
        /// </summary>
        public void Save()
        {
            if (FilePath == null)
            {
                return;
            }

            lock (_lock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(this, _json));
            }
        }
    }
}
