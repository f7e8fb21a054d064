using System;
using System.Linq;
using Microsoft.Win32;

namespace Elvera.AddIn.Utils.InstallationIntegrity
{
    /// <summary>
    /// Checks one registry value against the values it may have. The path is the key, '\@' and the
    /// value's name (nothing after '@' for the key's default value); the hive may be written in
    /// full (HKEY_LOCAL_MACHINE) or short (HKLM).
    /// </summary>
    public class RegistryRecordValidator : IComponentValidator
    {
        private readonly string path;
        private readonly string[] expectedValues;

        public RegistryRecordValidator(string path, params string[] expectedValues)
        {
            this.path = path;
            this.expectedValues = expectedValues;
        }

        public IValidationResult Validate()
        {
            var name = $"Registry: {path}";
            try
            {
                var at = path.LastIndexOf(@"\@", StringComparison.Ordinal);
                var keyPath = path.Substring(0, at);
                var valueName = path.Substring(at + 2);
                var hiveEnd = keyPath.IndexOf('\\');
                using (var key = OpenHive(keyPath.Substring(0, hiveEnd)).OpenSubKey(keyPath.Substring(hiveEnd + 1)))
                {
                    var value = key?.GetValue(valueName);
                    if (value == null)
                    {
                        return new ValidationError(name, "Missing");
                    }

                    var actual = value.ToString();
                    if (!expectedValues.Any(e => string.Equals(e, actual, StringComparison.OrdinalIgnoreCase)))
                    {
                        return new ValidationError(name, $"Values don't match. Actual: {actual}. Expected: {string.Join(" or ", expectedValues)}");
                    }
                }
            }
            catch (Exception ex)
            {
                return new ValidationError(name, ex.Message);
            }

            return new ValidationOk(name);
        }

        private static RegistryKey OpenHive(string hive)
        {
            switch (hive.ToUpperInvariant())
            {
                case "HKEY_CURRENT_USER":
                case "HKCU":
                    return Registry.CurrentUser;
                case "HKEY_LOCAL_MACHINE":
                case "HKLM":
                    return Registry.LocalMachine;
                case "HKEY_CLASSES_ROOT":
                case "HKCR":
                    return Registry.ClassesRoot;
                case "HKEY_USERS":
                case "HKU":
                    return Registry.Users;
                default:
                    throw new ArgumentException($"Unknown registry hive {hive}");
            }
        }
    }
}
