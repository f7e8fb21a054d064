using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Win32;

namespace Elvera.Bootstrapper.UI.Helper
{
	/// <summary>
	/// The Office applications installed on this machine, found in the registry: for each of Word and
	/// Outlook the newest version whose InstallRoot key holds a Path, and its bitness (a key under
	/// WOW6432Node is a 32-bit Office on a 64-bit Windows).
	/// </summary>
	public class MSOffice
	{
		private static readonly (string Key, OfficeAppVersion Version)[] Versions =
		{
			("16.0", OfficeAppVersion.v2016), ("15.0", OfficeAppVersion.v2013), ("14.0", OfficeAppVersion.v2010), ("12.0", OfficeAppVersion.v2007)
		};

		public MSOffice()
		{
			using (var localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
			{
				var views = new[] { ("", Environment.Is64BitOperatingSystem ? OfficeAppBitness.x64 : OfficeAppBitness.x86), (@"WOW6432Node\", OfficeAppBitness.x86) };
				foreach (OfficeAppName app in Enum.GetValues(typeof(OfficeAppName)))
					foreach (var (key, version) in Versions)
						foreach (var (node, bitness) in views)
							if (!Installed.ContainsKey(app) && HasInstallRoot(localMachine, $@"SOFTWARE\{node}Microsoft\Office\{key}\{app}\InstallRoot"))
								Installed[app] = (version, bitness);
			}
		}

		public Dictionary<OfficeAppName, (OfficeAppVersion Version, OfficeAppBitness Bitness)> Installed { get; } =
			new Dictionary<OfficeAppName, (OfficeAppVersion Version, OfficeAppBitness Bitness)>();

		public bool IsInstalled(OfficeAppName app) => Installed.ContainsKey(app);

		/// <summary>Whether Word or Outlook runs; with <paramref name="installedOnly"/>, only the applications found installed count.</summary>
		public bool GetIsOfficeRunning(bool installedOnly) =>
			Enum.GetValues(typeof(OfficeAppName)).Cast<OfficeAppName>()
				.Where(app => !installedOnly || IsInstalled(app))
				.Any(app => Process.GetProcessesByName(app == OfficeAppName.Word ? "WINWORD" : "OUTLOOK").Length > 0);

		private static bool HasInstallRoot(RegistryKey localMachine, string keyName)
		{
			using (var key = localMachine.OpenSubKey(keyName))
			{
				return key?.GetValue("Path") != null;
			}
		}
	}
}
