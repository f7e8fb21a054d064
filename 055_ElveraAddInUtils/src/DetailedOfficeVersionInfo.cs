using System;
using System.Diagnostics;
using System.Linq;
using Elvera.AddIn.Interfaces.Diagnostics;
using LanguageExt;
using Microsoft.Win32;
using static LanguageExt.Prelude;

namespace Elvera.AddIn.Utils
{
    /// <summary>
    /// The Office program that hosts the add-in: its file version and product name (from the
    /// process's main module), bitness, and the product code under which it is registered
    /// (HKLM\SOFTWARE\Microsoft\Office\&lt;major&gt;.0\Registration).
    /// </summary>
    public class DetailedOfficeVersionInfo : IDetailedOfficeVersionInfo
    {
        public DetailedOfficeVersionInfo(string productName, Option<Version> fileVersion, string bitCapacity, string guid)
        {
            ProductName = productName;
            FileVersion = fileVersion;
            BitCapacity = bitCapacity;
            Guid = guid;
        }

        public string ProductName { get; }

        public Option<Version> FileVersion { get; }

        public string BitCapacity { get; }

        public string Guid { get; }

        /// <summary>The Office year of the major version (2016 for 16), or the major version itself when it has none; 0 when unknown.</summary>
        public int FriendlyFileVersion => FileVersion.Match(v => OfficeYear(v.Major), () => 0);

        public string FullProductInfoString =>
            $"{ProductName} {FriendlyFileVersion} {BitCapacity} ({FileVersion.Match(v => v.ToString(), () => "unknown version")}) {Guid}";

        public static IDetailedOfficeVersionInfo OfHostProcess()
        {
            var productName = string.Empty;
            Option<Version> fileVersion = None;
            try
            {
                var info = Process.GetCurrentProcess().MainModule.FileVersionInfo;
                productName = info.ProductName ?? string.Empty;
                fileVersion = Version.TryParse(info.FileVersion, out var version) ? Some(version) : None;
            }
            catch (Exception)
            {
            }

            var guid = fileVersion.Match(v => RegisteredProductCode(v.Major), () => string.Empty);
            return new DetailedOfficeVersionInfo(productName, fileVersion, Environment.Is64BitProcess ? "x64" : "x86", guid);
        }

        private static string RegisteredProductCode(int major)
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey($@"SOFTWARE\Microsoft\Office\{major}.0\Registration"))
                {
                    return key?.GetSubKeyNames().FirstOrDefault() ?? string.Empty;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private static int OfficeYear(int major)
        {
            switch (major)
            {
                case 12: return 2007;
                case 14: return 2010;
                case 15: return 2013;
                case 16: return 2016;
                default: return major;
            }
        }
    }
}
