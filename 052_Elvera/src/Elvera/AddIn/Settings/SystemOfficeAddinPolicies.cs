/*
 * Reads machine-wide policy from HKLM\SOFTWARE\Policies\Elvera\OfficeAddin through read-only
 * settings storage. When an enrollment token is present, it makes RegistryUserSettings.ForceOAuth
 * return true regardless of the user's stored choice.
 */
using System.Diagnostics.CodeAnalysis;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Utils.RegistryRecords;
using Elvera.Logging;
using LanguageExt;
using Microsoft.Win32;

namespace Elvera.AddIn.Settings
{
    public class SystemOfficeAddinPolicies : ISystemOfficeAddinPolicies
    {
        private readonly IReadonlySettingsStorage readonlyRegistry;
        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<SystemOfficeAddinPolicies>();

        public SystemOfficeAddinPolicies()
        {
            this.readonlyRegistry = new ReadonlyRegistrySettings(Registry.LocalMachine, @"SOFTWARE\Policies\Elvera\OfficeAddin");
        }

        /// <summary>
        /// Keeps defaultValue as a local variable instead of a constant; the token is looked up
        /// under the name ElveraEnrollmentToken.
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertToConstant.Local")]
        public Option<string> ElveraEnrollmentToken
        {
            get
            {
                string defaultValue = null;
                return RegistrySettingsHelpers.GetStringProperty(this.readonlyRegistry, defaultValue, nameof(ElveraEnrollmentToken));
            }
        }
    }
}
