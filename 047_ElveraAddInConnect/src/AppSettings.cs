/*
 * Loads the add-in's settings once per process from the executing assembly's configuration file
 * and falls back to built-in defaults for each key that is missing or fails to parse. The private
 * constructor reads every value in a fixed order, because later defaults depend on the dev flag
 * and the data folder path. Each read goes through TryEval, which wraps GetSetting. A second,
 * optional per-user config file under the roaming application data folder can switch logging on,
 * and SwitchUserLogs writes or deletes that file at run time.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Elvera.AddIn.Interfaces;
using Elvera.Logging;

namespace Elvera.AddIn.Connect
{
    public class AppSettings : IAppSettings
    {
        /// <summary>
        /// Lazy builds the single instance on the first access to Current. Its default mode lets
        /// only one thread run the constructor.
        /// </summary>
        private static readonly Lazy<AppSettings> Instance = new Lazy<AppSettings>(() => new AppSettings());

        private readonly ILoggerEx log = global::Elvera.Logging.Logging.GetLogger<AppSettings>();

        private readonly Configuration appConfig;
        private readonly Configuration userAppConfig;

        private const string userAppConfigFileName = "ElveraAddIn.config";
        /// <summary>
        /// Fixed content that SwitchUserLogs writes. It holds only the enableLogs key set to True,
        /// which the constructor reads back the next time it runs.
        /// </summary>
        private const string UserLogsEnabledConfigFile = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                                                         "<configuration>\n" +
                                                         "  <appSettings>\n" +
                                                         "    <add key=\"enableLogs\" value=\"True\"/>\n" +
                                                         "  </appSettings>\n" +
                                                         "</configuration>";

        private readonly string userAppConfigFilePath;

        private AppSettings()
        {
            appConfig = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
            // devMode is kept in a local so the defaults after it can derive from it: log level,
            // both dev flags and SuppressSilentUpdates. For example, with no "dev" key the read
            // throws, devMode is false, and LogLevel falls back to Error.
            var devMode = TryEval(() => Boolean.Parse(GetSetting("dev")), () => false);
            DevMode = devMode;
            LogLevel = TryEval(() => GetSetting("loglevel").FromString(), () => devMode ? LogLevel.Trace : LogLevel.Error);
            UseDevParseDotCom = devMode;
            UseDevDapiPublic = devMode;
            EdUrl = TryEval(() => GetSetting("edUrl"), () => "https://ed.elvera.example");
            IrbisUrl = TryEval(() => GetSetting("irbisUrl"), () => "https://irbis.elvera.example");
            RedirectUrl = TryEval(() => GetSetting("redirectUrl"), () => "https://redirect.elvera.example/redirect");
            AuthUrl = TryEval(() => GetSetting("authUrl"), () => "https://auth.elvera.example/v3");
            CapiUrl = TryEval(() => GetSetting("capiUrl"), () => "wss://capi.elvera.example/fpws");
            DapiUrl = TryEval(() => GetSetting("dapiUrl"), () => "https://data.elvera.example/api");
            UpdateUrl = TryEval(() => GetSetting("updateUrl"), () => "https://download-office.elvera.example/releases3.json");
            UpdateBaseInstallerUrl = TryEval(() => GetSetting("updateBaseInstallerUrl"), () => "https://download-office.elvera.example/");
            SignupUrl = TryEval(() => GetSetting("signupUrl"), () => "https://www.elvera.example/signup");
            ResetPasswordUrl = TryEval(() => GetSetting("resetPasswordUrl"), () => "https://www.elvera.example/resetpassword");
            GnarUrl = TryEval(() => GetSetting("gnarUrl"), () => DevMode ? "https://gnar.qagr.example" : "https://gnar.elvera.example");
            // The default keeps a {0} placeholder, so this value is a format string rather than a
            // finished address.
            FelogUrl = TryEval(() => GetSetting("felogUrl"), () => "https://f-log-{0}.elvera.example");
            AppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Elvera");
            UpdatesPath = Path.Combine(AppDataPath, "Updates");
            LogsPath = Path.Combine(AppDataPath, "Logs");
            CrashDumpPath= Path.Combine(AppDataPath, "CrashDump");

            userAppConfigFilePath = Path.Combine(AppDataPath, userAppConfigFileName);
            try
            {
                userAppConfig = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap{ExeConfigFilename = userAppConfigFilePath}, ConfigurationUserLevel.None);
            }
            catch
            {
                // Any failure to open the user file leaves userAppConfig null, and the per-user
                // logging check below is then skipped.
                userAppConfig = null;
            }

            FailFast = TryEval(() => Boolean.Parse(GetSetting("failFast")), () => false);
            SuppressSilentUpdates = TryEval(() => Boolean.Parse(GetSetting("suppressSilentUpdates")), () => devMode);

            EnableLogs = TryEval(() => Boolean.Parse(GetSetting("enableLogs")), () => false);
            if (!EnableLogs && userAppConfig != null)
            {
                EnableLogs = TryEval(() => Boolean.Parse(GetSetting("enableLogs", userAppConfig)), () => false);
                if (EnableLogs)
                {
                    LogLevel = LogLevel.Trace;
                }
            }
        }

        public static AppSettings Current
        {
            get { return Instance.Value; }
        }

        public LogLevel LogLevel { get; private set; }
        public bool DevMode { get; private set; }

        public bool UseDevParseDotCom { get; private set; }
        public bool UseDevDapiPublic { get; private set; }

        public string EdUrl { get; private set; }
        public string IrbisUrl { get; private set; }

        public string RedirectUrl { get; private set; }

        public string AuthUrl { get; private set; }

        public string CapiUrl { get; private set; }

        public string DapiUrl { get; private set; }

        public string UpdateUrl { get; private set; }

        public string UpdateBaseInstallerUrl { get; private set; }

        public string SignupUrl { get; private set; }

        public string ResetPasswordUrl { get; private set; }

        public string GnarUrl { get; private set; }

        public string FelogUrl { get; private set; }

        public string AppDataPath { get; private set; }

        public string UpdatesPath { get; private set; }

        public string LogsPath { get; private set; }

        public string CrashDumpPath { get; private set; }

        public bool FailFast { get; private set; }

        public Configuration AppConfig
        {
            get { return appConfig; }
        }

        public bool SuppressSilentUpdates { get; private set; }

        public bool EnableLogs { get; private set; }

        /// <summary>
        /// Writes the user config file to turn logging on, or deletes it to turn logging off.
        /// EnableLogs is updated only after the file operation succeeds. On any exception the
        /// method returns false and leaves EnableLogs unchanged. LogLevel is not touched here and
        /// userAppConfig is not reopened, so the Trace level the file implies takes effect only
        /// when the constructor next runs.
        /// </summary>
        public bool SwitchUserLogs(bool enable)
        {
            try
            {
                if (enable)
                {
                    // Creating the folder first lets the write succeed on a machine where the data
                    // folder has never been made.
                    if (!Directory.Exists(AppDataPath))
                    {
                        Directory.CreateDirectory(AppDataPath);
                    }
                    File.WriteAllText(userAppConfigFilePath, UserLogsEnabledConfigFile);
                }
                else
                {
                    File.Delete(userAppConfigFilePath);
                }
                EnableLogs = enable;
                return true;
            }
            catch (Exception e)
            {
                log.WarnException("Couldn't delete/write file", e);
            }
            return false;
        }

        private string GetSetting(string name, Configuration config=null)
        {
            // A missing key makes the Settings indexer yield null, so reading Value throws.
            // Callers rely on TryEval to turn that into their fallback. Passing no config reads
            // the exe configuration.
            return (config ?? appConfig).AppSettings.Settings[name].Value;
        }

        /// <summary>
        /// Returns eval's result if it succeeds. Otherwise it returns the default factory's result,
        /// and if that also throws, default(T), which is null for strings and false for bools. The
        /// first failure is logged at debug level and the second as a warning.
        /// </summary>
        private T TryEval<T>(Func<T> eval, Func<T> defaultValue, [CallerMemberName] string propName="")
        {
            try
            {
                return eval();
            }
            catch (Exception)
            {
                log.Debug("Couldn't eval " + propName);
                try
                {
                    return defaultValue();
                }
                catch (Exception e)
                {
                    log.WarnException("Couldn't eval default value for " + propName, e);
                    return default(T);
                }
            }
        }
    }
}
