/*
 * Stores one Office host's user settings through the registry-record base, under the sub key path
 * that the derived class passes in. Each property returns its stored value or falls back to a
 * default. The four abstract Default members let Word and Outlook supply different fallbacks. The
 * constructor immediately copies EnableElveraByDefault into IsCheckingEnabledByUser, so a derived
 * default is read before that derived class's own constructor body runs.
 */
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Utils.RegistryRecords;
using Microsoft.Win32;
using System;
using System.Runtime.CompilerServices;

namespace Elvera.AddIn.Settings
{
    /// <summary>
    /// There are two user settings instances, for Word and for Outlook.
    /// </summary>
    public abstract class HostSpecificUserSettings : BaseRegistryRecords, IHostSpecificUserSettings
    {
        #region Defaults
        /// <summary>
        /// These are read whenever the matching property has no stored value; the shown overrides
        /// build a new object on every read.
        /// </summary>
        protected abstract RegistryCheckingSettings DefaultOutcomeSettings { get; }
        protected abstract RegistryCheckingSettings DefaultSpellcheckingSettings { get; }
        protected abstract UserTaskPaneSettings DefaultTaskPaneSettings { get; }
        protected abstract bool DefaultEnableElveraByDefault { get; }
        #endregion

        protected HostSpecificUserSettings(string subKeyPath) : base(subKeyPath)
        {
            // Every construction overwrites the stored IsCheckingEnabledByUser with
            // EnableElveraByDefault, so an earlier user choice does not survive a new instance;
            // for example Word, with a false default and nothing stored, starts with checking off.
            if (this.EnableElveraByDefault) // If Elvera enabled for this host
            {
                this.IsCheckingEnabledByUser = true;
            }
            else
            {
                this.IsCheckingEnabledByUser = false;
            }
        }

        public bool EnableElveraByDefault
        {
            get => base.GetProperty(this.DefaultEnableElveraByDefault, nameof(EnableElveraByDefault), RegistryValueKind.String, true);
            set => base.SetProperty(value);
        }

        public bool IsCheckingEnabledByUser
        {
            get => base.GetProperty(defaultValue: true);
            set => base.SetProperty(value);
        }

        public UserTaskPaneSettings TaskPaneSettings
        {
            // Stored under the fixed name TaskPaneSettingsAt96DPI rather than the property name;
            // getter and setter must keep using the same string.
            get => base.GetProperty(this.DefaultTaskPaneSettings, "TaskPaneSettingsAt96DPI");
            set => base.SetProperty(value, "TaskPaneSettingsAt96DPI");
        }

        public RegistryCheckingSettings SpellcheckingSettings
        {
            get => base.GetProperty(defaultValue: this.DefaultSpellcheckingSettings);
            set => base.SetProperty(value);
        }

        public RegistryCheckingSettings OutcomeSettings
        {
            get => base.GetProperty(defaultValue: this.DefaultOutcomeSettings);
            set => base.SetProperty(value);
        }

        public bool WasSuccessfullyShutdown
        {
            get => base.GetProperty(defaultValue: true);
            set => base.SetProperty(value);
        }
        
        public bool AllowBackgroundChecking
        {
            get => base.GetProperty(defaultValue: true);
            set => base.SetProperty(value);
        }

        public bool ShowMultipleDisplaysSideEffect
        {
            get => base.GetProperty(true, "ShowMultipleDisplaysInfo");
            set => base.SetProperty(value, "ShowMultipleDisplaysInfo");
        }
    }
}
