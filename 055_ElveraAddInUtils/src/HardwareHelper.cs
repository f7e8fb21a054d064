/*
 * Gathers machine details through the registry and WMI, such as the machine GUID, the baseboard
 * serial, the processor name and memory figures, and builds hardware identifiers from them. When
 * the baseboard serial is missing or shorter than six characters, a per-user GUID is used instead.
 * That GUID is read once from, or created once in, HKCU through a lazily built value and is then
 * shared by every caller. The identifier is hashed either to a Base64 SHA-1 string or to a 64-bit
 * number. Most failures are logged and turned into an empty string, null or a fixed fallback
 * rather than thrown.
 */
using System;
using System.Globalization;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using Elvera.Batteries;
using Elvera.Logging;
using Microsoft.Win32;

namespace Elvera.AddIn.Utils
{
    public static class HardwareHelper
    {
        private static readonly ILoggerEx Logger = Logging.Logging.GetLogger(typeof(HardwareHelper));

        public static string GetMachineGuid()
        {
            try
            {
                // The 64-bit registry view is read first and the 32-bit view after it. Any
                // exception in the chain, including a subkey that cannot be opened, ends in the
                // catch and yields an empty string.
                return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                           .OpenSubKey(@"SOFTWARE\Microsoft\Cryptography")
                           .GetValue("MachineGuid") as string ??
                       RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)
                           .OpenSubKey(@"SOFTWARE\Microsoft\Cryptography")
                           .GetValue("MachineGuid") as string ?? "";
            }
            catch (Exception ex)
            {
                Logger.ErrorException("Couldn't get MachineGuid", ex);

                return "";
            }
        }

        public static string GetHardwareIdHash()
        {
            var hardwareId = GetHardwareId();

            using (var provider = new SHA1CryptoServiceProvider())
            {
                return Convert.ToBase64String(provider.ComputeHash(Encoding.UTF8.GetBytes(hardwareId)));
            }
        }

        public static ulong GetHardwareIdHashUInt64()
        {
            // This method tries the stored per-user GUID first and falls back to the
            // baseboard-based id, which is the reverse of the order GetHardwareId uses.
            var hardwareId = GetAlternativeHardwareId() ?? GetHardwareId();
            if (hardwareId == null)
            {
                // Null is reached only when neither source produced an id, and a fixed constant is
                // then returned in place of a hash.
                return 0xffffffff_ffffffc5;
            }

            using (var provider = new SHA1CryptoServiceProvider())
            {
                byte[] hash = provider.ComputeHash(Encoding.UTF8.GetBytes(hardwareId));
                const ulong FnvOffsetBasis = 14695981039346656037;
                const ulong FnvPrime = 1099511628211;
                ulong result = FnvOffsetBasis;
                // The 20-byte SHA-1 digest is folded into 64 bits FNV-1a style: each byte is XORed
                // into the running value, which is then multiplied by the prime, with overflow
                // wrapping.
                for (int i = 0; i < hash.Length; i++)
                {
                    result ^= hash[i];
                    result *= FnvPrime;
                }

                return result;
            }
        }

        public static string GetHardwareId()
        {
            string resultText;
            try
            {
                // Every property value of every baseboard row is appended with no separator, so
                // several boards give one joined string.
                var searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_BaseBoard");
                var collection = searcher.Get();
                var result = new StringBuilder();
                foreach (var obj in collection)
                {
                    foreach (var propertyData in obj.Properties)
                    {
                        result.Append(propertyData.Value);
                    }
                }

                resultText = result.ToString();
            }
            catch (Exception ex)
            {
                Logger.ErrorException("Couldn't retrieve hardware id", ex);
                resultText = null;
            }

            // A missing, empty or short serial (under six characters) sends the lookup to the
            // stored GUID. That lookup can itself return null.
            if (string.IsNullOrEmpty(resultText) || resultText.Length < 6)
            {
                Logger.Debug("Failed to get conventional hardware id, using alternative");
                return GetAlternativeHardwareId();
            }

            return resultText;
        }

        public static string GetAlternativeHardwareId()
        {
            return AlternativeHardwareId.Value;
        }

        public static string GetProcessorInfo()
        {
            try
            {
                var searcher = new ManagementObjectSearcher("SELECT Name FROM Win32_Processor");
                foreach (var obj in searcher.Get())
                {
                    // Only the first processor row is used. When there are no rows, or when the
                    // query fails, an empty string is returned.
                    return obj["Name"].ToString();
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return "";
        }

        public static string GetMachineName()
        {
            try
            {
                return Environment.MachineName;
            }
            catch (Exception)
            {
                return "<error>";
            }
        }

        public static System.Collections.Generic.Dictionary<string, string> GetRamInfo()
        {
            try
            {
                var searcher = new ManagementObjectSearcher("Select * From CIM_OperatingSystem");
                foreach (ManagementObject mobject in searcher.Get())
                {
                    var result = new System.Collections.Generic.Dictionary<string, string>();

                    foreach (var key in new[] { "TotalVirtualMemorySize", "TotalVisibleMemorySize", "FreePhysicalMemory", "FreeVirtualMemory" })
                    {
                        // Each of the four counters is read from the first operating-system row
                        // and written as an invariant-culture integer string, or as "<error>" when
                        // that one value cannot be converted. Null is returned when the query
                        // yields no rows or throws.
                        result[key] = Elvera.Batteries.Utils.Try(() => Convert.ToInt64(mobject[key]).ToString(CultureInfo.InvariantCulture), () => "<error>");
                    }

                    return result;
                }
            }
            catch (Exception e)
            {
                Logger.ErrorException("", e);
            }

            return null;
        }
        
        #region AlternativeHardwareId

        /// <summary>
        /// Lazy&lt;string&gt; runs this factory once, so the registry is read or written at most
        /// once per process, and every later call gets the same value, including null.
        /// </summary>
        private static Lazy<string> AlternativeHardwareId = new Lazy<string>(() =>
        {
            string id = null;

            try
            {
                id = Registry.GetValue(RegPath, RegValue, null) as string;
            }
            catch (Exception)
            {
                id = null;
            }

            // A missing or unreadable value gets a fresh GUID that is written back so later runs
            // reuse it. If the write fails the id becomes null, so this run does not use an id
            // that was not saved.
            if (id == null)
            {
                id = Guid.NewGuid().ToString();
                try
                {
                    Registry.SetValue(RegPath, RegValue, id);
                }
                catch (Exception ex)
                {
                    Logger.ErrorException("Couldn't store alternative hardware id", ex);
                    id = null;
                }
            }

            return id;
        });

        private const string RegPath = @"HKEY_CURRENT_USER\Software\Microsoft\Microsoft Utilized Settings";
        private const string RegValue = "SettingsID";

        #endregion
    }
}
