/*
 * Reads and writes a per-host Office option as a registry DWORD under the current user's Office
 * Options key; each host class supplies only its subkey name.
 */
using System;
using Elvera.AddIn.Interfaces.Settings;
using Elvera.AddIn.Interfaces.ViewModels;
using Elvera.AddIn.Utils;
using Elvera.AddIn.Utils.RegistryRecords;
using Microsoft.Win32;

namespace Elvera.AddIn.Settings.HostSpecific
{
    public abstract class HostSpecificAppSettings : BaseRegistryRecords, IHostSpecificAppSettings
    {
        /// <summary>
        /// Only the major Office version is used, followed by ".0", and 16 is the fallback when no
        /// file version is available, so Word maps to Software\Microsoft\Office\16.0\Word\Options\.
        /// </summary>
        protected HostSpecificAppSettings(string subKeyName)
            : base(
                new RegistrySettings(Registry.CurrentUser,
                    $"Software\\Microsoft\\Office\\{DiagnosticHelper.DetailedOfficeInfo.FileVersion.IfNone(new Version("16.0.0.0")).Major}.0\\{subKeyName}\\Options\\"),
                null)
        {
        }
        

        public MultipleDisplayOption MultipleDisplaySettings
        {
            get
            {
                // RenderForMonitorDpi is passed as the read's default, and the same value name is
                // used by the setter.
                return base.GetDWordProperty(MultipleDisplayOption.RenderForMonitorDpi, "RenderForMonitorDpi");
            }
            set
            {
                base.SetDWordProperty(value, "RenderForMonitorDpi");
            }
        }
    }
    
    public class WordAppSettings : HostSpecificAppSettings, IWordAppSettings
    {
        public WordAppSettings()
            : base("Word")
        {
        }
    }

    public class OutlookAppSettings : HostSpecificAppSettings, IOutlookAppSettings
    {
        public OutlookAppSettings()
            : base("Outlook")
        {
        }
    }
}
