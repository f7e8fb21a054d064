/*
 * User settings with change notification: credentials, last-user flags, proxy and update state,
 * host-specific Word and Outlook settings, and UI lists such as shown tours and message bars. Save
 * and Load return Tasks, so callers await them, and INotifyPropertyChanged lets views react to
 * setters. InstallationFailed and LoadingFailed are read-only nullable DateTimes, and
 * SetLoadingFailed is this interface's only way to set the latter.
 */
using Elvera.AddIn.Interfaces.Settings;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using LanguageExt;

namespace Elvera.AddIn.Interfaces
{
  public interface IUserSettings : INotifyPropertyChanged
  {
    UserAccountCredentialsMigration UserAccountCredentials { get; set; }

    UserAccountTokenCredentials UserAccountTokenCredentials { get; set; }
    // Tracking device identifier
    string TDI { get; set; }

    bool IsLastUserFreemium { get; set; }

    bool IsLastUserMutedAlertsEnabled { get; set; }

    bool IsLastUserToneDetectorEnabled { get; set; }

    VoxStateType LastUserVoxState { get; set; }

    bool UseUserProxySettingsCredentials { get; set; }

    bool RememberMyPassword { get; set; }

    UserProxySettingsCredentials UserProxySettingsCredentials { get; set; }

    bool UseSilentUpdates { get; set; }

    /// <summary>
    /// Nullable, so an unrecorded value stays distinct from false.
    /// </summary>
    bool? OriginalDisplayPasteOptions { get; set; }

    LocalUpdateInfo UpdateInfo { get; set; }

    string PreviousUpdateFilePath { get; set; }

    /// <summary>
    /// Read-only, unlike most settings here, so callers cannot replace it.
    /// </summary>
    string GuidPerMachine { get; }

    IOutlookUserSettings OutlookUserSettings { get; }
    IWordUserSettings WordUserSettings { get; }
    IOutlookAppSettings OutlookAppSettings { get; }
    IWordAppSettings WordAppSettings { get; }
    bool IsStickyEnableButton { get; set; }
    int DefaultTaskPaneMinWidthForTrialUser { get; }
    UnderlineEngineType UnderlineEngineType { get; set; }
    string[] ShownTourWindowList { get; set; } // List of windows, for which user has seen the tour bubbles
    // This required to be a array, as serialization/deserialization of ImmutableList is complicated
    string[] ShownFreemiumMessageBarList { get; set; }

    UserExperimentalSettings UserExperimentalSettings { get; set; }

    bool AcceptUndoSideEffect { get; set; }

    bool ShowBackgroundSaveSideEffect { get; set; }

    bool AcceptBackgroundSaveSideEffect { get; set; }

    /// <summary>
    /// An array, like the shown-tour and message-bar lists.
    /// </summary>
    string[] AcceptUnmuteDescriptionList { get; set; }
    DateTime? InstallationFailed { get; }
    void SetLoadingFailed();
    DateTime? LoadingFailed { get; }

    bool ForceOAuth { get; set; }
    Task Save();

    Task Load();

    bool ClearUserSettings();

    /// <summary>
    /// Takes a user name, whereas ClearUserSettings takes none and returns a bool.
    /// </summary>
    void ResetUserSettings(string userName);
    /// <summary>
    /// Both lookups take an OfficeApplicationType, whose Unknown member has no matching Word or
    /// Outlook property above.
    /// </summary>
    IHostSpecificUserSettings GetHostSpecific(OfficeApplicationType appType);
    IHostSpecificAppSettings GetHostSpecificAppSettings(OfficeApplicationType appType);

    ISystemOfficeAddinPolicies SystemOfficeAddinPolicies { get; }
  }
}
