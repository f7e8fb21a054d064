namespace Elvera.AddIn.UI.Properties
{
    /// <summary>
    /// The add-in's own strings (ribbon, dialogs, sign-in, update, connection status), looked up in
    /// Resources.resx, which the library embeds as Elvera.AddIn.UI.Properties.Resources.resources.
    /// The controls' and windows' strings are in Elvera.AddIn.UI.Resources.Properties.Resources.
    /// </summary>
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new global::System.Resources.ResourceManager("Elvera.AddIn.UI.Properties.Resources", typeof(Resources).Assembly));

        public static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string AutoUpdate_Constraints_DotNet => ResourceManager.GetString("AutoUpdate_Constraints_DotNet", resourceCulture);

        public static string AutoUpdate_Constraints_Office => ResourceManager.GetString("AutoUpdate_Constraints_Office", resourceCulture);

        public static string AutoUpdate_Constraints_Windows => ResourceManager.GetString("AutoUpdate_Constraints_Windows", resourceCulture);

        public static string AutoUpdate_CouldNotInstall => ResourceManager.GetString("AutoUpdate_CouldNotInstall", resourceCulture);

        public static string AutoUpdate_InstallerNotFound => ResourceManager.GetString("AutoUpdate_InstallerNotFound", resourceCulture);

        public static string AutoUpdate_RebootRequired => ResourceManager.GetString("AutoUpdate_RebootRequired", resourceCulture);

        public static string AutoUpdate_SuccessfullyInstalled => ResourceManager.GetString("AutoUpdate_SuccessfullyInstalled", resourceCulture);

        public static string CapiSessionStatus_InitializingSession => ResourceManager.GetString("CapiSessionStatus_InitializingSession", resourceCulture);

        public static string Card_ReplaceTooltip => ResourceManager.GetString("Card_ReplaceTooltip", resourceCulture);

        public static string Card_ReplaceTooltipGeneric => ResourceManager.GetString("Card_ReplaceTooltipGeneric", resourceCulture);

        public static string Dialog_Crashed_Text => ResourceManager.GetString("Dialog_Crashed_Text", resourceCulture);

        public static string Dialog_Crashed_Title => ResourceManager.GetString("Dialog_Crashed_Title", resourceCulture);

        public static string Dialog_NoDocumentIsOpen => ResourceManager.GetString("Dialog_NoDocumentIsOpen", resourceCulture);

        public static string DocumentAzureProtectedDescription => ResourceManager.GetString("DocumentAzureProtectedDescription", resourceCulture);

        public static string DocumentIsReadOnlyDescription => ResourceManager.GetString("DocumentIsReadOnlyDescription", resourceCulture);

        public static string EdSessionStatus_LoggingIn => ResourceManager.GetString("EdSessionStatus_LoggingIn", resourceCulture);

        public static string ElveraDisabled => ResourceManager.GetString("ElveraDisabled", resourceCulture);

        public static string FreemiumPopUpWindow_AdvancedIssues_more => ResourceManager.GetString("FreemiumPopUpWindow_AdvancedIssues_more", resourceCulture);

        public static string LogInStatus_EmptyEmail => ResourceManager.GetString("LogInStatus_EmptyEmail", resourceCulture);

        public static string LogInStatus_EmptyPassword => ResourceManager.GetString("LogInStatus_EmptyPassword", resourceCulture);

        public static string LogInStatus_InvalidEmail => ResourceManager.GetString("LogInStatus_InvalidEmail", resourceCulture);

        public static string NewElveraTour_Outlook_LeftTitle => ResourceManager.GetString("NewElveraTour_Outlook_LeftTitle", resourceCulture);

        public static string NewElveraTour_Word_LeftTitle => ResourceManager.GetString("NewElveraTour_Word_LeftTitle", resourceCulture);

        public static string Ribbon_AboutButton_Label => ResourceManager.GetString("Ribbon_AboutButton_Label", resourceCulture);

        public static string Ribbon_AboutButton_Screentip => ResourceManager.GetString("Ribbon_AboutButton_Screentip", resourceCulture);

        public static string Ribbon_BusinessGroup_Label => ResourceManager.GetString("Ribbon_BusinessGroup_Label", resourceCulture);

        public static string Ribbon_CheckButtons_PlagiarismScreentip => ResourceManager.GetString("Ribbon_CheckButtons_PlagiarismScreentip", resourceCulture);

        public static string Ribbon_CheckButtons_PremiumIssues => ResourceManager.GetString("Ribbon_CheckButtons_PremiumIssues", resourceCulture);

        public static string Ribbon_CheckButtons_PremiumIssuesScreentip => ResourceManager.GetString("Ribbon_CheckButtons_PremiumIssuesScreentip", resourceCulture);

        public static string Ribbon_ChecksGroup_Label => ResourceManager.GetString("Ribbon_ChecksGroup_Label", resourceCulture);

        public static string Ribbon_CriticalIssuesGroup_Label => ResourceManager.GetString("Ribbon_CriticalIssuesGroup_Label", resourceCulture);

        public static string Ribbon_ElveraTab_Label => ResourceManager.GetString("Ribbon_ElveraTab_Label", resourceCulture);

        public static string Ribbon_ElveraTab_Label_O2013 => ResourceManager.GetString("Ribbon_ElveraTab_Label_O2013", resourceCulture);

        public static string Ribbon_EnableButton_Label => ResourceManager.GetString("Ribbon_EnableButton_Label", resourceCulture);

        public static string Ribbon_EnableButton_LabelOff => ResourceManager.GetString("Ribbon_EnableButton_LabelOff", resourceCulture);

        public static string Ribbon_EnableButton_Screentip => ResourceManager.GetString("Ribbon_EnableButton_Screentip", resourceCulture);

        public static string Ribbon_EnableButton_ScreentipOff => ResourceManager.GetString("Ribbon_EnableButton_ScreentipOff", resourceCulture);

        public static string Ribbon_ErrorDetailsButton_Label => ResourceManager.GetString("Ribbon_ErrorDetailsButton_Label", resourceCulture);

        public static string Ribbon_ErrorGroup_Label => ResourceManager.GetString("Ribbon_ErrorGroup_Label", resourceCulture);

        public static string Ribbon_Error_AddInCompletelyCrashed => ResourceManager.GetString("Ribbon_Error_AddInCompletelyCrashed", resourceCulture);

        public static string Ribbon_Error_AddInCrashed => ResourceManager.GetString("Ribbon_Error_AddInCrashed", resourceCulture);

        public static string Ribbon_Error_AddInCrashedMessageDetails => ResourceManager.GetString("Ribbon_Error_AddInCrashedMessageDetails", resourceCulture);

        public static string Ribbon_Error_CouldNotStart => ResourceManager.GetString("Ribbon_Error_CouldNotStart", resourceCulture);

        public static string Ribbon_Error_ExpiredOfficeLicense => ResourceManager.GetString("Ribbon_Error_ExpiredOfficeLicense", resourceCulture);

        public static string Ribbon_Error_OfficeApplicationNotSupported => ResourceManager.GetString("Ribbon_Error_OfficeApplicationNotSupported", resourceCulture);

        public static string Ribbon_Error_OfficeVersionNotSupported => ResourceManager.GetString("Ribbon_Error_OfficeVersionNotSupported", resourceCulture);

        public static string Ribbon_Error_UnableToCreateActiveX => ResourceManager.GetString("Ribbon_Error_UnableToCreateActiveX", resourceCulture);

        public static string Ribbon_GoalsButton_Label => ResourceManager.GetString("Ribbon_GoalsButton_Label", resourceCulture);

        public static string Ribbon_GoalsButton_Screentip => ResourceManager.GetString("Ribbon_GoalsButton_Screentip", resourceCulture);

        public static string Ribbon_GoalsGroup_Label => ResourceManager.GetString("Ribbon_GoalsGroup_Label", resourceCulture);

        public static string Ribbon_HomeTab_ElveraEnableGroupLabel => ResourceManager.GetString("Ribbon_HomeTab_ElveraEnableGroupLabel", resourceCulture);

        public static string Ribbon_LogInButton_Label => ResourceManager.GetString("Ribbon_LogInButton_Label", resourceCulture);

        public static string Ribbon_LogInButton_Tooltip => ResourceManager.GetString("Ribbon_LogInButton_Tooltip", resourceCulture);

        public static string Ribbon_LogOutButton_Tooltip => ResourceManager.GetString("Ribbon_LogOutButton_Tooltip", resourceCulture);

        public static string Ribbon_MutedAlertsButton_Label => ResourceManager.GetString("Ribbon_MutedAlertsButton_Label", resourceCulture);

        public static string Ribbon_MutedAlertsButton_Screentip_Freemium => ResourceManager.GetString("Ribbon_MutedAlertsButton_Screentip_Freemium", resourceCulture);

        public static string Ribbon_MutedAlertsButton_Screentip_Premium_Disabled => ResourceManager.GetString("Ribbon_MutedAlertsButton_Screentip_Premium_Disabled", resourceCulture);

        public static string Ribbon_MutedAlertsButton_Screentip_Premium_Enabled => ResourceManager.GetString("Ribbon_MutedAlertsButton_Screentip_Premium_Enabled", resourceCulture);

        public static string Ribbon_MutedAlertsButton_Screentip_Premium_NoSuggestions => ResourceManager.GetString("Ribbon_MutedAlertsButton_Screentip_Premium_NoSuggestions", resourceCulture);

        public static string Ribbon_PremiumGroup_Label => ResourceManager.GetString("Ribbon_PremiumGroup_Label", resourceCulture);

        public static string Ribbon_ProofitButton_Label => ResourceManager.GetString("Ribbon_ProofitButton_Label", resourceCulture);

        public static string Ribbon_ProofitButton_Screentip => ResourceManager.GetString("Ribbon_ProofitButton_Screentip", resourceCulture);

        public static string Ribbon_SettingsButton_Label => ResourceManager.GetString("Ribbon_SettingsButton_Label", resourceCulture);

        public static string Ribbon_SettingsButton_Screentip => ResourceManager.GetString("Ribbon_SettingsButton_Screentip", resourceCulture);

        public static string Ribbon_SettingsGroup_Label => ResourceManager.GetString("Ribbon_SettingsGroup_Label", resourceCulture);

        public static string Ribbon_StartingState_Label => ResourceManager.GetString("Ribbon_StartingState_Label", resourceCulture);

        public static string Ribbon_SupportButton_Label => ResourceManager.GetString("Ribbon_SupportButton_Label", resourceCulture);

        public static string Ribbon_SupportButton_Screentip => ResourceManager.GetString("Ribbon_SupportButton_Screentip", resourceCulture);

        public static string Ribbon_TabMessage_ReplyWithElveraLabel => ResourceManager.GetString("Ribbon_TabMessage_ReplyWithElveraLabel", resourceCulture);

        public static string Ribbon_Update_ButtonLabel => ResourceManager.GetString("Ribbon_Update_ButtonLabel", resourceCulture);

        public static string Ribbon_Update_GroupLabel => ResourceManager.GetString("Ribbon_Update_GroupLabel", resourceCulture);

        public static string Ribbon_Update_Message1 => ResourceManager.GetString("Ribbon_Update_Message1", resourceCulture);

        public static string Ribbon_Update_Message2 => ResourceManager.GetString("Ribbon_Update_Message2", resourceCulture);

        public static string Ribbon_Update_Message3 => ResourceManager.GetString("Ribbon_Update_Message3", resourceCulture);

        public static string Ribbon_ViewTourButton_Label => ResourceManager.GetString("Ribbon_ViewTourButton_Label", resourceCulture);

        public static string Ribbon_ViewTourButton_Screentip => ResourceManager.GetString("Ribbon_ViewTourButton_Screentip", resourceCulture);

        public static string Ribbon_ViewTourGroup_Label1 => ResourceManager.GetString("Ribbon_ViewTourGroup_Label1", resourceCulture);

        public static string SettingsWindow_AllowBackgroundChecking => ResourceManager.GetString("SettingsWindow_AllowBackgroundChecking", resourceCulture);

        public static string SettingsWindow_Other_EnterpriseOption_Disabled => ResourceManager.GetString("SettingsWindow_Other_EnterpriseOption_Disabled", resourceCulture);

        public static string Settings_DownloadingUpdatesInitial => ResourceManager.GetString("Settings_DownloadingUpdatesInitial", resourceCulture);

        public static string Settings_InstallingUpdates => ResourceManager.GetString("Settings_InstallingUpdates", resourceCulture);

        public static string TrialModeView_FreeReportButtonFormatString2 => ResourceManager.GetString("TrialModeView_FreeReportButtonFormatString2", resourceCulture);

        public static string UrlSupport => ResourceManager.GetString("UrlSupport", resourceCulture);

        public static string UrlTermsOfService => ResourceManager.GetString("UrlTermsOfService", resourceCulture);

        public static string WebSocketConnectionStatus_ConnectionError => ResourceManager.GetString("WebSocketConnectionStatus_ConnectionError", resourceCulture);

        public static string WebSocketConnectionStatus_NotConnected => ResourceManager.GetString("WebSocketConnectionStatus_NotConnected", resourceCulture);

        public static string WebSocketConnectionStatus_NotConnectedPleaseReconnect => ResourceManager.GetString("WebSocketConnectionStatus_NotConnectedPleaseReconnect", resourceCulture);

        public static string WelcomeWindow_Outlook_Description => ResourceManager.GetString("WelcomeWindow_Outlook_Description", resourceCulture);

        public static string WelcomeWindow_Outlook_Title => ResourceManager.GetString("WelcomeWindow_Outlook_Title", resourceCulture);

        public static string WelcomeWindow_Word_Description => ResourceManager.GetString("WelcomeWindow_Word_Description", resourceCulture);

        public static string WelcomeWindow_Word_Title => ResourceManager.GetString("WelcomeWindow_Word_Title", resourceCulture);

        public static string LogInStatus_UserNotFound => ResourceManager.GetString("LogInStatus_UserNotFound", resourceCulture);

        public static string LogInStatus_NotAuthorized => ResourceManager.GetString("LogInStatus_NotAuthorized", resourceCulture);

        public static string LogInStatus_ProxyAuthenticationRequired => ResourceManager.GetString("LogInStatus_ProxyAuthenticationRequired", resourceCulture);

        public static string LogInStatus_TooManyAttempts => ResourceManager.GetString("LogInStatus_TooManyAttempts", resourceCulture);

        public static string LogInStatus_OtherError => ResourceManager.GetString("LogInStatus_OtherError", resourceCulture);

        public static string LogInStatus_UpgradeBrowser => ResourceManager.GetString("LogInStatus_UpgradeBrowser", resourceCulture);

        public static string DocumentProtectedDescriptionEmphasis => ResourceManager.GetString("DocumentProtectedDescriptionEmphasis", resourceCulture);
    }
}
