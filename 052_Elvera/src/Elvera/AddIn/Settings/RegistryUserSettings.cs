using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Utils;
using Elvera.AddIn.Utils.RegistryRecords;
using Elvera.Logging;
using LanguageExt;
using Microsoft.Win32;
using System;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Elvera.AddIn.Interfaces.Settings;

namespace Elvera.AddIn.Settings
{
    /// <summary>
    /// Global user settings
    /// </summary>
    public class RegistryUserSettings : BaseRegistryRecords, IUserSettings
    {
        /// <summary>
        /// Initialize a new instance of the <see cref="RegistryUserSettings"/> class.
        /// </summary>
        /// <param name="wordSettings">Correspondent Word settings</param>
        /// <param name="outlookSettings">Correspondent Outlook settings</param>
        /// <param name="wordAppSettings">App settings for Word</param>
        /// <param name="outlookAppSettings">App settings for Outlook</param>
        /// <param name="systemOfficeAddinPolicies"></param>
        public RegistryUserSettings(IWordUserSettings wordSettings, IOutlookUserSettings outlookSettings, 
                                        IWordAppSettings wordAppSettings, IOutlookAppSettings outlookAppSettings,
                                        ISystemOfficeAddinPolicies systemOfficeAddinPolicies)
            : this(wordSettings, outlookSettings, wordAppSettings, outlookAppSettings, systemOfficeAddinPolicies, true)
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="RegistryUserSettings"/> class.
        /// </summary>
        /// <param name="wordSettings">Correspondent Word settings</param>
        /// <param name="outlookSettings">Correspondent Outlook settings</param>
        /// <param name="wordAppSettings">App settings for Word</param>
        /// <param name="outlookAppSettings">App settings for Outlook</param>
        /// <param name="systemOfficeAddinPolicies"></param>
        /// <param name="initProxySettings">Allows to disable proxy setting during unit test execution.</param>
        public RegistryUserSettings(IWordUserSettings wordSettings, IOutlookUserSettings outlookSettings,
                                        IWordAppSettings wordAppSettings, IOutlookAppSettings outlookAppSettings,
                                        ISystemOfficeAddinPolicies systemOfficeAddinPolicies, bool initProxySettings)
            : base(subKeyPath: "")
        {
            this.WordUserSettings = wordSettings;
            this.OutlookUserSettings = outlookSettings;
            this.WordAppSettings = wordAppSettings;
            this.OutlookAppSettings = outlookAppSettings;
            this.SystemOfficeAddinPolicies = systemOfficeAddinPolicies;
            // Reading UserProxySettingsCredentials here also runs its migration and applies the
            // proxy credentials to the whole process.
            if (initProxySettings)
            {
                this.SetUserProxySetting(this.UserProxySettingsCredentials);
            }
        }

        public UserAccountCredentialsMigration UserAccountCredentials
        {
            get => this.GetProperty<UserAccountCredentialsMigration>(defaultValue: null);
            set => this.SetProperty(value);
        }

        public UserAccountTokenCredentials UserAccountTokenCredentials
        {
            get => this.GetProtectedProperty<UserAccountTokenCredentials>(defaultValue: null);
            set
            {
                // The TDI token is copied only when it is non-empty, so a null value or an empty
                // token leaves the previous TDI in place.
                this.SetProtectedProperty(value);
                var tdi = value?.TDIToken;
                if (!string.IsNullOrEmpty(tdi))
                {
                    this.TDI = tdi;
                }
            }
        }

        /// <summary>
        /// Shows whether last user credentials with which Elvera was logged in were Freemium credentials
        /// </summary>
        public bool IsLastUserFreemium
        {
            get => this.GetProperty(defaultValue: false);
            set => this.SetProperty(value);
        }

        /// <summary>
        /// Shows whether last user credentials with which Elvera was logged in were muted alerts enabled
        /// </summary>
        public bool IsLastUserMutedAlertsEnabled
        {
            get => this.GetProperty(defaultValue: false);
            set => this.SetProperty(value);
        }

        /// <summary>
        /// Shows whether last user credentials with which Elvera was logged in were tone detector enabled
        /// </summary>
        public bool IsLastUserToneDetectorEnabled
        {
            get => this.GetProperty(defaultValue: false);
            set => this.SetProperty(value);
        }

        /// <summary>
        /// Shows last state of vox
        /// </summary>
        public VoxStateType LastUserVoxState
        {
            get => this.GetProperty<VoxStateType>();
            // Stored as the enum member name ("g" format) rather than its number.
            set => this.SetProperty(value.ToString("g"));
        }


        /// <summary>
        /// Whether to use Username and Password from the Proxy Server
        /// </summary>
        public bool UseUserProxySettingsCredentials
        {
            get => this.GetProperty(defaultValue: false);
            set
            {
                // The new value is stored before the proxy is touched.
                this.SetProperty(value);
                // From documentation:
                // Setting the Credentials property to true on Microsoft Windows® XP and later 
                // uses the credentials of the currently logged in user.
                if (!value && WebRequest.DefaultWebProxy != null)
                {
                    // Turning the flag on does not apply stored credentials here. They take effect
                    // on the next write of UserProxySettingsCredentials or the next construction.
                    WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
                }
            }
        }

        /// <summary>
        /// Username and Password of the Proxy Server
        /// </summary>
        public UserProxySettingsCredentials UserProxySettingsCredentials
        {
            get
            {
                UserProxySettingsCredentials oldValue = null;
                // Migration runs on every read, before the protected read of the same value name,
                // with null as the default for both.
                this.MigrateToProtectedStorage(oldValue, "UserProxySettingsCredentials");
                return this.GetProtectedProperty<UserProxySettingsCredentials>(oldValue, "UserProxySettingsCredentials");
            }

            set
            {
                this.SetProtectedProperty(value, "UserProxySettingsCredentials");

                // Applies to WebRequest.DefaultWebProxy at once, which affects every request in
                // the process.
                this.SetUserProxySetting(value);
            }
        }

        private void SetUserProxySetting(UserProxySettingsCredentials psett)
        {
            try
            {
                if (WebRequest.DefaultWebProxy != null)
                {
                    // Custom credentials are used only when they exist and the flag is on.
                    // Otherwise the logged-in user's credentials are used.
                    WebRequest.DefaultWebProxy.Credentials = psett != null && this.UseUserProxySettingsCredentials
                        ? new NetworkCredential(psett.Username, psett.Password, psett.Domain)
                        : CredentialCache.DefaultCredentials;
                }
            }
            catch
            {
                //We had some rare crashes involving Proxy.
                //So we just do not do it to reduce the amount of crashes.
                //No need to show stopper.
            }
        }

        public bool RememberMyPassword
        {
            get => this.GetProperty(defaultValue: true);
            set => this.SetProperty(value);
        }

        public bool UseSilentUpdates
        {
            get => this.GetProperty(defaultValue: true);
            set => this.SetProperty(value);
        }

        /// <summary>
        /// System settings reside here as well.
        /// </summary>
        public bool? OriginalDisplayPasteOptions
        {
            //Returning default option is the invalid approach, as this.GetProperty returns T or null instead of bool?
            get => this.GetProperty<bool?>();
            set => this.SetProperty(value);
        }

        public LocalUpdateInfo UpdateInfo
        {
            get => this.GetProtectedProperty<LocalUpdateInfo>(defaultValue: null);
            set => this.SetProtectedProperty(value);
        }

        public string PreviousUpdateFilePath
        {
            get => this.GetProperty<string>();
            set => this.SetProperty(value);
        }

        public bool IsStickyEnableButton
        {
            get => this.GetProperty(defaultValue: true);
            set => this.SetProperty(value);
        }

        public UnderlineEngineType UnderlineEngineType
        {
            get
            {
                var defaultUnderlineEngineType = UnderlineEngineType.Rectangle;
                // The default is serialized the same way as stored values, and the converter falls
                // back to Rectangle for any value it cannot read.
                var value = this.GetProperty(UnderlineEngineTypeConverter.SafeSerialize(defaultUnderlineEngineType));
                return UnderlineEngineTypeConverter.ToUnderlineEngineType(value, defaultUnderlineEngineType);
            }
            set { this.SetProperty(UnderlineEngineTypeConverter.SafeSerialize(value)); }
        }

        public Task Save()
        {
            // Nothing to flush or load: each property reads and writes its own value directly, so
            // this completes at once.
            return Task.FromResult(0);
        }

        public Task Load()
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// Names or IDs of Tour apps windows which were shown
        /// </summary>
        public string[] ShownTourWindowList
        {
            // An empty array, not null, when nothing was stored.
            get => this.GetProperty(defaultValue: new string[] {});
            set => this.SetProperty(value);
        }

        public IOutlookUserSettings OutlookUserSettings { get; private set; }

        public IWordUserSettings WordUserSettings { get; private set; }

        public IOutlookAppSettings OutlookAppSettings { get; }

        public IWordAppSettings WordAppSettings { get; }

        public ISystemOfficeAddinPolicies SystemOfficeAddinPolicies { get; }

        public IHostSpecificUserSettings GetHostSpecific(OfficeApplicationType appType)
        {
            if (appType == OfficeApplicationType.Outlook) return this.OutlookUserSettings;
            if (appType == OfficeApplicationType.Word) return this.WordUserSettings;

            // Only Word and Outlook have host settings, and any other type throws.
            throw new Exception("Unknown OfficeApplicationInfo.OfficeApplicationType");
        }

        /// <inheritdoc />
        public IHostSpecificAppSettings GetHostSpecificAppSettings(OfficeApplicationType appType)
        {
            if (appType == OfficeApplicationType.Outlook) return this.OutlookAppSettings;
            if (appType == OfficeApplicationType.Word) return this.WordAppSettings;

            throw new Exception("Unknown OfficeApplicationInfo.OfficeApplicationType");
        }

        public bool ClearUserSettings()
        {
            return this.ClearRegistrySettings();
        }

        /// <summary>
        /// A fixed value, not stored in the registry.
        /// </summary>
        public int DefaultTaskPaneMinWidthForTrialUser => 400;


        public bool AcceptUndoSideEffect
        {
            get => this.GetProperty(defaultValue: false);
            set => this.SetProperty(value);
        }

        public string[] AcceptUnmuteDescriptionList
        {
            get => this.GetProperty(defaultValue: new string[] {});
            set => this.SetProperty(value);
        }

        public bool ShowBackgroundSaveSideEffect
        {
            get => this.GetProperty(defaultValue: false);
            set => this.SetProperty(value);
        }

        public bool AcceptBackgroundSaveSideEffect
        {
            get => this.GetProperty<bool>(defaultValue: false);
            set => this.SetProperty(value);
        }

        /// <summary>
        /// Descriptions of Freemium Message Bars  which were shown to the User
        /// </summary>
        public string[] ShownFreemiumMessageBarList
        {
            get => this.GetProperty(defaultValue: new string[] { });
            set => this.SetProperty(value);
        }

        public string GuidPerMachine
        {
            get
            {
                // Created on the first read and stored, so later reads return the same value.
                var guid = this.GetProperty<string>();
                if (guid is null)
                {
                    guid = Guid.NewGuid().ToString();
                    this.SetProperty(guid);
                }

                return guid;
            }
        }

        public string TDI
        {
            get => this.GetProtectedProperty<string>();
            set => this.SetProtectedProperty(value);
        }

        public UserExperimentalSettings UserExperimentalSettings
        {
            get => this.GetProperty<UserExperimentalSettings>();
            set => this.SetProperty(value);
        }

        public void ResetUserSettings(string userName)
        {
            //Remove User Credentials
            this.UserAccountCredentials = null;
            // This goes through the token setter, so TDI changes only if the cleaned tokens carry
            // a non-empty TDI token.
            this.UserAccountTokenCredentials = UserAccountTokenCredentials.CleanTokens(userName, null);
            this.UserExperimentalSettings = null;
        }

        public DateTime? InstallationFailed
        {
            get
            {
                // Preserve this API for Office Installation Sctipts
                try
                {
                    // Stored as a FILETIME: 100-nanosecond intervals in UTC. An unreadable value
                    // yields null instead of throwing.
                    var asFileTimeUtc = this.GetProperty<long?>();
                    return asFileTimeUtc == null ? (DateTime?)null : DateTime.FromFileTimeUtc(asFileTimeUtc.Value);
                }
                catch
                {
                    return null;
                }
            }
            private set
            {
                // Preserve this API for Office Installation Sctipts
                try
                {
                    // ToFileTimeUtc throws for times before the FILETIME epoch. The exception is
                    // swallowed and nothing is written.
                    long? asFileTimeUtc = value.HasValue ? value.Value.ToFileTimeUtc() : (long?)null;

                    this.SetProperty(asFileTimeUtc);
                }
                catch
                {
                }
            }
        }

        public DateTime? LoadingFailed
        {
            get
            {
                // Preserve this API for Office Installation Sctipts
                try
                {
                    var asFileTimeUtc = this.GetProperty<long?>();
                    return asFileTimeUtc == null ? (DateTime?)null : DateTime.FromFileTimeUtc(asFileTimeUtc.Value);
                }
                catch
                {
                    return null;
                }
            }
            private set
            {
                // Preserve this API for Office Installation Sctipts
                try
                {
                    long? asFileTimeUtc = value.HasValue ? value.Value.ToFileTimeUtc() : (long?)null;

                    this.SetProperty(asFileTimeUtc);
                }
                catch
                {
                }
            }
        }

        public bool ForceOAuth
        {
            // An enrollment token in machine policy forces true whatever is stored. The setter
            // still writes, but its value is ignored while the token exists.
            get =>
                this.SystemOfficeAddinPolicies.ElveraEnrollmentToken.Match(
                    _ => true, // if there is an enrollment token present, enforce OAuth
                    () => this.GetProperty(defaultValue: true));
            set => this.SetProperty(value);
        }

        public void SetLoadingFailed()
        {
            // Local time is converted to UTC by ToFileTimeUtc, so the stored value is the same
            // whatever the time zone.
            this.LoadingFailed = DateTime.Now;
        }

        public void SetInstallationFailed()
        {
            this.InstallationFailed = DateTime.Now;
        }
    }
}
