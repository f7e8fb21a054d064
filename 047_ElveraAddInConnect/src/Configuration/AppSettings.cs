/*
 * Holds the add-in's endpoint URLs, local paths and feature switches in one lazily built instance.
 * The constructor first applies the per-environment defaults chosen by the static EnvironmentType.
 * It then derives dev mode, environment name and log level from the configuration file beside this
 * assembly, and lets that file's appSettings keys override single values. Last, it looks for a
 * per-user config file under the roaming AppData folder, which can turn logging on; SwitchUserLogs
 * writes or deletes that same file at run time. EnvironmentType must be set before Current is
 * first read, because the Lazy builds the instance only once.
 */
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Utils;
using System.Runtime.CompilerServices;
using Elvera.Logging;
using LanguageExt;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reflection;

namespace Elvera.AddIn.Connect.Configuration;

public class AppSettings : IAppSettings
{
	private readonly System.Configuration.Configuration appConfig;

	private readonly System.Configuration.Configuration? userAppConfig;

	private const string userAppConfigFileName = "ElveraAddIn.config";

	private const string UserLogsEnabledConfigFile = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<configuration>\r\n  <appSettings>\r\n    <add key=\"enableLogs\" value=\"True\"/>\r\n  </appSettings>\r\n</configuration>";

	private readonly string userAppConfigFilePath;

	private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<AppSettings>();

	/// <summary>
	/// Only the constructor reads this, so changing it after Current has been built has no effect
	/// on that instance.
	/// </summary>
	public static EnvironmentType EnvironmentType = EnvironmentType.Prod;

	/// <summary>
	/// Built on the first access to Current; the default Lazy mode lets only one thread run the
	/// constructor.
	/// </summary>
	private static readonly Lazy<AppSettings> Instance = new Lazy<AppSettings>(() => new AppSettings());

	public static AppSettings Current => Instance.Value;

	public System.Configuration.Configuration AppConfig => appConfig;

	public string ClientId { get; private set; } = "office-addin";


	public string App { get; private set; } = "office-addin";


	/// <summary>
	/// IrbisUrl, FunnelUrl, SignupUrl, EmotionIconsUrl, ResetPasswordUrl and FelogUrl have one
	/// default for every environment, and only ReadConfiguration can change them.
	/// </summary>
	public string IrbisUrl { get; private set; } = "https://irbis.prod.example";


	/// <summary>
	/// Per-environment default tables that ApplyDefaultValues picks from. Field initializers run
	/// before the constructor body, so the tables are filled by the time it uses them.
	/// </summary>
	private Dictionary<EnvironmentType, Uri> RedirectUrls = EnvironmentUrls(new Uri("https://redirect.prod.example/redirect"), new Uri("https://redirect.preprod.example/redirect"), new Uri("https://redirect.qa.example/redirect"));

	private Dictionary<EnvironmentType, string> AuthUrls = EnvironmentUrls("https://auth.prod.example/v3", "https://auth.preprod.example/v3", "https://auth.qa.example/v3");

	public string FunnelUrl { get; private set; } = "https://www.prod.example";


	private Dictionary<EnvironmentType, string> CookieDomains = EnvironmentUrls("prod.example", "preprod.example", "qa.example");

	private Dictionary<EnvironmentType, string> CapiUrls = EnvironmentUrls("wss://capi.prod.example/fpws", "wss://capi.preprod.example/fpws", "wss://capi.qa.example/fpws");

	private readonly Dictionary<EnvironmentType, string> DoxUrls = EnvironmentUrls("https://dox.prod.example", "https://dox.preprod.example", "https://dox.qa.example");

	private Dictionary<EnvironmentType, string> DapiUrls = EnvironmentUrls("https://data.prod.example/api", "https://data.preprod.example/api", "https://data.qa.example/api");

	private readonly Dictionary<EnvironmentType, string> SubscriptionUrls = EnvironmentUrls("https://subscription.prod.example/api", "https://subscription.preprod.example/api", "https://subscription.qa.example/api");

	private Dictionary<EnvironmentType, string> UpdateUrls = EnvironmentUrls("https://update-officeaddin.prod.example/update", "https://update-officeaddin.preprod.example/update", "https://update-officeaddin.qa.example/update");

	private Dictionary<EnvironmentType, string> UpdateBaseInstallerUrls = EnvironmentUrls("https://download-office.prod.example/", "https://download-office.preprod.example/", "https://download-office.qa.example/");




	public string SignupUrl { get; private set; } = "https://www.prod.example/signup";


	public Uri EmotionIconsUrl { get; private set; } = new Uri("https://assets.prod.example/emoji/v1/");


	private Dictionary<EnvironmentType, Uri> OAuthSigninUrls = EnvironmentUrls(new Uri("https://www.prod.example/signin/app/office-addin"), new Uri("https://www.preprod.example/signin/app/office-addin"), new Uri("https://www.qa.example/signin/app/office-addin"));

	public string ResetPasswordUrl { get; private set; } = "https://www.prod.example/resetpassword";


	public string FelogUrl { get; private set; } = "https://f-log-officeaddin.prod-logs.example";


	private Dictionary<EnvironmentType, string> GnarUrls = EnvironmentUrls("https://gnar.prod.example/api", "https://gnar.preprod.example/api", "https://gnar.qa.example/api");

	private Dictionary<EnvironmentType, string> OriginUrls = new Dictionary<EnvironmentType, string>
	{
		{ EnvironmentType.Prod, "https://office-addin.prod.example" },
		{ EnvironmentType.PP, "https://office-addin.preprod.example" },
		{ EnvironmentType.QA, "https://office-addin.qa.example" }
	};

	/// <summary>
	/// Get-only, so it is set only in the constructor: Trace in dev mode, Debug otherwise, and
	/// raised to Trace when the per-user file enables logs.
	/// </summary>
	public LogLevel LogLevel { get; }

	public bool DevMode { get; }

	public string EnvironmentName { get; }

	public UnderlineEngineAppSettings EnableUnderlineEngine { get; private set; }

	public Uri? RedirectUrl { get; private set; }

	public string AuthUrl { get; private set; }

	public string CookieDomain { get; private set; }

	public string CapiUrl { get; private set; }

	public string DoxUrl { get; private set; }

	public string DapiUrl { get; private set; }

	public string SubscriptionUrl { get; private set; }

	public string UpdateUrl { get; private set; }

	public string UpdateBaseInstallerUrl { get; private set; }

	public Uri OAuthSigninUrl { get; private set; }

	public string GnarUrl { get; private set; }

	public string OriginUrl { get; private set; }

	public bool FailFast { get; private set; }

	public bool EnableLogs { get; private set; }

	public string AppDataPath { get; }

	public string UpdatesPath { get; }

	public string LogsPath { get; }

	public string CrashDumpPath { get; }

	public bool SuppressSilentUpdates { get; private set; }

	private AppSettings()
	{
		// Opens the assembly's path plus .config rather than the host process's own configuration.
		appConfig = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
		// Defaults come first so that the config read later in the constructor can override any of
		// them.
		ApplyDefaultValues(EnvironmentType);
		// A missing dev key gives a null value, TryParse fails and dev mode stays off; any text
		// that is not a boolean literal does the same.
		if (!bool.TryParse(appConfig.AppSettings.Settings["dev"]?.Value, out var result))
		{
			result = false;
		}
		DevMode = result;
		// Prod with dev on gives "dev", PP gives "preprod" and QA gives "qa" whatever dev is; Prod
		// without dev stays "prod".
		string environmentName = "prod";
		if (EnvironmentType == EnvironmentType.Prod && DevMode)
		{
			environmentName = "dev";
		}
		if (EnvironmentType == EnvironmentType.PP)
		{
			environmentName = "preprod";
		}
		if (EnvironmentType == EnvironmentType.QA)
		{
			environmentName = "qa";
		}
		EnvironmentName = environmentName;
		LogLevel = (result ? LogLevel.Trace : LogLevel.Debug);
		// The suppressSilentUpdates key, read just after this, can still override the dev-derived
		// value.
		SuppressSilentUpdates = result;
		ReadConfiguration(appConfig);
		AppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Elvera");
		UpdatesPath = Path.Combine(AppDataPath, "Updates");
		LogsPath = Path.Combine(AppDataPath, "Logs");
		CrashDumpPath = Path.Combine(AppDataPath, "CrashDump");
		userAppConfigFilePath = Path.Combine(AppDataPath, userAppConfigFileName);
		// Any failure opening the per-user file leaves userAppConfig null, so a broken file only
		// means its settings are ignored.
		try
		{
			if (File.Exists(userAppConfigFilePath))
			{
				userAppConfig = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap
				{
					ExeConfigFilename = userAppConfigFilePath
				}, ConfigurationUserLevel.None);
			}
		}
		catch
		{
			userAppConfig = null;
		}
		// The per-user file is read only when the application config has not already enabled logs.
		// A missing key throws in GetSetting and an unparsable value throws in bool.Parse; TryEval
		// turns both into false. Only this path raises LogLevel to Trace.
		if (!EnableLogs && userAppConfig != null)
		{
			EnableLogs = TryEval(() => bool.Parse(GetSetting("enableLogs", userAppConfig)), () => false);
			if (EnableLogs)
			{
				LogLevel = LogLevel.Trace;
			}
		}
	}

	/// <summary>
	/// Builds a three-entry table, one per EnvironmentType value, so the lookups in
	/// ApplyDefaultValues cannot miss.
	/// </summary>
	private static Dictionary<EnvironmentType, T> EnvironmentUrls<T>(T prodUrl, T ppUrl, T qaUrl)
	{
		return new Dictionary<EnvironmentType, T>
		{
			{
				EnvironmentType.Prod,
				prodUrl
			},
			{
				EnvironmentType.PP,
				ppUrl
			},
			{
				EnvironmentType.QA,
				qaUrl
			}
		};
	}

	/// <summary>
	/// Writes the per-user file with enableLogs set to True, or deletes it. EnableLogs changes only
	/// after the file operation succeeds; on an exception a warning is logged and false is
	/// returned. userAppConfig and LogLevel are not refreshed here, so the file is read again only
	/// when a new process builds the settings.
	/// </summary>
	public bool SwitchUserLogs(bool enable)
	{
		try
		{
			if (enable)
			{
				if (!Directory.Exists(AppDataPath))
				{
					Directory.CreateDirectory(AppDataPath);
				}
				File.WriteAllText(userAppConfigFilePath, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<configuration>\r\n  <appSettings>\r\n    <add key=\"enableLogs\" value=\"True\"/>\r\n  </appSettings>\r\n</configuration>");
			}
			else
			{
				// File.Delete does not throw for a missing file, so disabling twice still returns
				// true.
				File.Delete(userAppConfigFilePath);
			}
			EnableLogs = enable;
			return true;
		}
		catch (Exception ex)
		{
			log.WarnException("Couldn't delete/write file", ex);
		}
		return false;
	}

	/// <summary>
	/// With no config passed it reads the application config. Settings[name] is null for a missing
	/// key, so .Value throws; the constructor wraps this call in TryEval.
	/// </summary>
	private string GetSetting(string name, System.Configuration.Configuration? config = null)
	{
		return (config ?? appConfig).AppSettings.Settings[name].Value;
	}

	/// <summary>
	/// Returns eval's result; if that throws, it returns defaultValue's result; if that also
	/// throws, it returns default(T). Each failure is logged under propName, which CallerMemberName
	/// fills with the calling member's name (".ctor" from the constructor).
	/// </summary>
	private T TryEval<T>(Func<T> eval, Func<T> defaultValue, [CallerMemberName] string propName = "")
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
			catch (Exception ex)
			{
				log.WarnException("Couldn't eval default value for " + propName, ex);
				return default(T);
			}
		}
	}

	/// <summary>
	/// Walks every appSettings entry and overwrites the matching property, ignoring unknown keys
	/// (dev among them). Because it runs after ApplyDefaultValues, any key that is present wins
	/// over the environment default.
	/// </summary>
	private void ReadConfiguration(System.Configuration.Configuration configuration)
	{
		foreach (KeyValueConfigurationElement item in configuration.AppSettings.Settings)
		{
			switch (item.Key)
			{
			case "irbisUrl":
				IrbisUrl = item.Value;
				break;
			case "redirectUrl":
				// Only a value that parses as an absolute URI replaces the current one; anything
				// else is skipped.
				Elvera.Batteries.Uris.TryCreate(item.Value, UriKind.Absolute).Iter(delegate(Uri uri)
				{
					RedirectUrl = uri;
				});
				break;
			case "gnarUrl":
				GnarUrl = item.Value;
				break;
			case "funnelUrl":
				FunnelUrl = item.Value;
				break;
			case "authUrl":
				AuthUrl = item.Value;
				break;
			case "capiUrl":
				CapiUrl = item.Value;
				break;
			case "dapiUrl":
				DapiUrl = item.Value;
				break;

			case "doxUrl":
				DoxUrl = item.Value;
				break;
			case "subscriptionUrl":
				SubscriptionUrl = item.Value;
				break;
			case "updateUrl":
				UpdateUrl = item.Value;
				break;
			case "updateBaseInstallerUrl":
				UpdateBaseInstallerUrl = item.Value;
				break;
			case "signupUrl":
				SignupUrl = item.Value;
				break;
			case "emotionIconsUrl":
				Elvera.Batteries.Uris.TryCreate(item.Value, UriKind.Absolute).Iter(delegate(Uri uri)
				{
					EmotionIconsUrl = uri;
				});
				break;
			case "oAuthSigninUrl":
				// Unlike redirectUrl and emotionIconsUrl, a malformed value here makes new Uri
				// throw, and the exception leaves the constructor.
				OAuthSigninUrl = new Uri(item.Value);
				break;
			case "cookieDomain":
				CookieDomain = item.Value;
				break;
			case "resetPasswordUrl":
				ResetPasswordUrl = item.Value;
				break;

			case "felogUrl":
				FelogUrl = item.Value;
				break;
			case "failFast":
				// An unparsable boolean leaves the earlier value as it was; this holds for all
				// three boolean keys.
				if (bool.TryParse(item.Value, out var result4))
				{
					FailFast = result4;
				}
				break;

			case "suppressSilentUpdates":
				if (bool.TryParse(item.Value, out var result3))
				{
					SuppressSilentUpdates = result3;
				}
				break;
			case "enableLogs":
				if (bool.TryParse(item.Value, out var result2))
				{
					EnableLogs = result2;
				}
				break;
			case "enableUnderlineEngine":
				// Matching is case-insensitive: "Word" or "WORD" selects Word, and any other text
				// selects None.
				string text = item.Value.ToLowerInvariant();
				EnableUnderlineEngine = ((text == "all") ? UnderlineEngineAppSettings.All : ((text == "outlook") ? UnderlineEngineAppSettings.Outlook : ((text == "word") ? UnderlineEngineAppSettings.Word : UnderlineEngineAppSettings.None)));
				break;
			}
		}
	}

	/// <summary>
	/// Each table has an entry for every environment, so all these properties get a value before
	/// the config is read.
	/// </summary>
	private void ApplyDefaultValues(EnvironmentType environment)
	{
		AuthUrl = AuthUrls[environment];
		UpdateUrl = UpdateUrls[environment];
		UpdateBaseInstallerUrl = UpdateBaseInstallerUrls[environment];
		OAuthSigninUrl = OAuthSigninUrls[environment];
		CookieDomain = CookieDomains[environment];
		CapiUrl = CapiUrls[environment];
		DapiUrl = DapiUrls[environment];
		SubscriptionUrl = SubscriptionUrls[environment];
		DoxUrl = DoxUrls[environment];
		GnarUrl = GnarUrls[environment];
		RedirectUrl = RedirectUrls[environment];
		OriginUrl = OriginUrls[environment];
	}
}
