namespace Elvera.UI.Classic.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("Elvera.UI.Classic.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string Card_Buffer_AcceptButton_DefaultText => ResourceManager.GetString("Card_Buffer_AcceptButton_DefaultText", resourceCulture);

        public static string Card_Buffer_AcceptButton_DefaultTooltip => ResourceManager.GetString("Card_Buffer_AcceptButton_DefaultTooltip", resourceCulture);

        public static string Card_Defafult_Accept_ButtonTooltip => ResourceManager.GetString("Card_Defafult_Accept_ButtonTooltip", resourceCulture);

        public static string Card_Default_Accept_ButtonText => ResourceManager.GetString("Card_Default_Accept_ButtonText", resourceCulture);

        public static string Card_ElveraUnavailable_Description => ResourceManager.GetString("Card_ElveraUnavailable_Description", resourceCulture);

        public static string Card_ElveraUnavailable_Header => ResourceManager.GetString("Card_ElveraUnavailable_Header", resourceCulture);

        public static string Card_Footer_AccessFeatures => ResourceManager.GetString("Card_Footer_AccessFeatures", resourceCulture);

        public static string Card_HeatmapInfo_Accept_ButtonText => ResourceManager.GetString("Card_HeatmapInfo_Accept_ButtonText", resourceCulture);

        public static string Card_HeatmapInfo_ImprovementSuggestion => ResourceManager.GetString("Card_HeatmapInfo_ImprovementSuggestion", resourceCulture);

        public static string Card_KTModal_AcceptButton_DefaultText => ResourceManager.GetString("Card_KTModal_AcceptButton_DefaultText", resourceCulture);

        public static string Card_NoAlerts_AllClear => ResourceManager.GetString("Card_NoAlerts_AllClear", resourceCulture);

        public static string Card_NoAlerts_IssueAddressed => ResourceManager.GetString("Card_NoAlerts_IssueAddressed", resourceCulture);

        public static string Card_NoAlerts_IssuesAddressed => ResourceManager.GetString("Card_NoAlerts_IssuesAddressed", resourceCulture);

        public static string Card_NoAlerts_LongDocument => ResourceManager.GetString("Card_NoAlerts_LongDocument", resourceCulture);

        public static string Card_NoAlerts_LongDocumentExtraText => ResourceManager.GetString("Card_NoAlerts_LongDocumentExtraText", resourceCulture);

        public static string Card_NoAlerts_LookingGood => ResourceManager.GetString("Card_NoAlerts_LookingGood", resourceCulture);

        public static string Card_NoAlerts_LookingGoodExtraText => ResourceManager.GetString("Card_NoAlerts_LookingGoodExtraText", resourceCulture);

        public static string Card_NoAlerts_NiceJob => ResourceManager.GetString("Card_NoAlerts_NiceJob", resourceCulture);

        public static string Card_NoAlerts_NiceJobExtraText => ResourceManager.GetString("Card_NoAlerts_NiceJobExtraText", resourceCulture);

        public static string Card_NoAlerts_Plagiarism => ResourceManager.GetString("Card_NoAlerts_Plagiarism", resourceCulture);

        public static string Card_NoAlerts_WritingExpert => ResourceManager.GetString("Card_NoAlerts_WritingExpert", resourceCulture);

        public static string Card_NoAlerts_WritingExpertExtraAction => ResourceManager.GetString("Card_NoAlerts_WritingExpertExtraAction", resourceCulture);

        public static string Card_NoAlerts_WritingExpertExtraText => ResourceManager.GetString("Card_NoAlerts_WritingExpertExtraText", resourceCulture);

        public static string Card_NoAlertts_PlagiarismExtraAction => ResourceManager.GetString("Card_NoAlertts_PlagiarismExtraAction", resourceCulture);

        public static string Card_Offline_Steps_Link => ResourceManager.GetString("Card_Offline_Steps_Link", resourceCulture);

        public static string Card_SignInSuggested_Action => ResourceManager.GetString("Card_SignInSuggested_Action", resourceCulture);

        public static string Card_SignInSuggested_Description_Free => ResourceManager.GetString("Card_SignInSuggested_Description_Free", resourceCulture);

        public static string Card_SignInSuggested_Description_GB => ResourceManager.GetString("Card_SignInSuggested_Description_GB", resourceCulture);

        public static string Card_SignInSuggested_Description_Point1 => ResourceManager.GetString("Card_SignInSuggested_Description_Point1", resourceCulture);

        public static string Card_SignInSuggested_Description_Point2 => ResourceManager.GetString("Card_SignInSuggested_Description_Point2", resourceCulture);

        public static string Card_SignInSuggested_Description_Point3 => ResourceManager.GetString("Card_SignInSuggested_Description_Point3", resourceCulture);

        public static string Card_SignInSuggested_Description_Point4 => ResourceManager.GetString("Card_SignInSuggested_Description_Point4", resourceCulture);

        public static string Card_SignInSuggested_Description_Point5 => ResourceManager.GetString("Card_SignInSuggested_Description_Point5", resourceCulture);

        public static string Card_SignInSuggested_Description_Point6 => ResourceManager.GetString("Card_SignInSuggested_Description_Point6", resourceCulture);

        public static string Card_SignInSuggested_Description_Point7 => ResourceManager.GetString("Card_SignInSuggested_Description_Point7", resourceCulture);

        public static string Card_SignInSuggested_Description_Point8 => ResourceManager.GetString("Card_SignInSuggested_Description_Point8", resourceCulture);

        public static string Card_SignInSuggested_Description_Point9 => ResourceManager.GetString("Card_SignInSuggested_Description_Point9", resourceCulture);

        public static string Card_SignInSuggested_Description_Premium => ResourceManager.GetString("Card_SignInSuggested_Description_Premium", resourceCulture);

        public static string Card_SignInSuggested_Header => ResourceManager.GetString("Card_SignInSuggested_Header", resourceCulture);

        public static string Card_SignInSuggested_Header_GB => ResourceManager.GetString("Card_SignInSuggested_Header_GB", resourceCulture);

        public static string Card_StandWithUkraine_ButtonText => ResourceManager.GetString("Card_StandWithUkraine_ButtonText", resourceCulture);

        public static string Card_StandWithUkraine_Header => ResourceManager.GetString("Card_StandWithUkraine_Header", resourceCulture);

        public static string Card_StartOnboarding_ButtonText => ResourceManager.GetString("Card_StartOnboarding_ButtonText", resourceCulture);

        public static string Card_StartOnboarding_Description => ResourceManager.GetString("Card_StartOnboarding_Description", resourceCulture);

        public static string Card_StartOnboarding_Header => ResourceManager.GetString("Card_StartOnboarding_Header", resourceCulture);

        public static string Card_TextPartiallyActualizedOneNoteHint_Text => ResourceManager.GetString("Card_TextPartiallyActualizedOneNoteHint_Text", resourceCulture);

        public static string Card_TextPartiallyActualizedStatus_Text => ResourceManager.GetString("Card_TextPartiallyActualizedStatus_Text", resourceCulture);

        public static string Card_TextPartiallyActualizedWordHint_Text => ResourceManager.GetString("Card_TextPartiallyActualizedWordHint_Text", resourceCulture);

        public static string Card_UndoAutocorrect_Title => ResourceManager.GetString("Card_UndoAutocorrect_Title", resourceCulture);

        public static string Card_VBar_SingleCorrection_Label => ResourceManager.GetString("Card_VBar_SingleCorrection_Label", resourceCulture);

        public static string Cheetah_KnowledgeHub_Used => ResourceManager.GetString("Cheetah_KnowledgeHub_Used", resourceCulture);

        public static string Cheetah_PromptsRemainingEmpty_Free => ResourceManager.GetString("Cheetah_PromptsRemainingEmpty_Free", resourceCulture);

        public static string Cheetah_PromptsRemaining_Format => ResourceManager.GetString("Cheetah_PromptsRemaining_Format", resourceCulture);

        public static string Cheetah_PromptsRemaining_Tooltip_Free_Upgrade => ResourceManager.GetString("Cheetah_PromptsRemaining_Tooltip_Free_Upgrade", resourceCulture);

        public static string Cheetah_PromptsRemaining_Tooltip_NextRefill_Days_Format => ResourceManager.GetString("Cheetah_PromptsRemaining_Tooltip_NextRefill_Days_Format", resourceCulture);

        public static string Cheetah_PromptsRemaining_Tooltip_NextRefill_Hours_Format => ResourceManager.GetString("Cheetah_PromptsRemaining_Tooltip_NextRefill_Hours_Format", resourceCulture);

        public static string Cheetah_PromptsRemaining_Tooltip_NextRefill_LessThan_Format => ResourceManager.GetString("Cheetah_PromptsRemaining_Tooltip_NextRefill_LessThan_Format", resourceCulture);

        public static string Cheetah_PromptsRemaining_Tooltip_Premium_Upgrade => ResourceManager.GetString("Cheetah_PromptsRemaining_Tooltip_Premium_Upgrade", resourceCulture);

        public static string Cheetah_VoiceSettings_Info => ResourceManager.GetString("Cheetah_VoiceSettings_Info", resourceCulture);

        public static string FreePro_CardFooterText => ResourceManager.GetString("FreePro_CardFooterText", resourceCulture);

        public static string GetPro_Unified_ButtonText => ResourceManager.GetString("GetPro_Unified_ButtonText", resourceCulture);

        public static string InProductOnboarding_CheetahPromptStep_Description => ResourceManager.GetString("InProductOnboarding_CheetahPromptStep_Description", resourceCulture);

        public static string InProductOnboarding_CheetahPromptStep_Title => ResourceManager.GetString("InProductOnboarding_CheetahPromptStep_Title", resourceCulture);

        public static string InProductOnboarding_CheetahReviewStep_Description => ResourceManager.GetString("InProductOnboarding_CheetahReviewStep_Description", resourceCulture);

        public static string InProductOnboarding_CheetahReviewStep_Title => ResourceManager.GetString("InProductOnboarding_CheetahReviewStep_Title", resourceCulture);

        public static string InProductOnboarding_CheetahRewriteStep_Description => ResourceManager.GetString("InProductOnboarding_CheetahRewriteStep_Description", resourceCulture);

        public static string InProductOnboarding_CheetahRewriteStep_Title => ResourceManager.GetString("InProductOnboarding_CheetahRewriteStep_Title", resourceCulture);

        public static string InProductOnboarding_KhInGgo_Description => ResourceManager.GetString("InProductOnboarding_KhInGgo_Description", resourceCulture);

        public static string InProductOnboarding_KhInGgo_Title => ResourceManager.GetString("InProductOnboarding_KhInGgo_Title", resourceCulture);

        public static string InlineFreePremium_UpgradePopup_ButtonText => ResourceManager.GetString("InlineFreePremium_UpgradePopup_ButtonText", resourceCulture);

        public static string InlineFreePremium_UpgradePopup_Header => ResourceManager.GetString("InlineFreePremium_UpgradePopup_Header", resourceCulture);

        public static string InlineFreePremium_UpgradePopup_Text => ResourceManager.GetString("InlineFreePremium_UpgradePopup_Text", resourceCulture);

        public static string Options_MenuItemText_Quit => ResourceManager.GetString("Options_MenuItemText_Quit", resourceCulture);

        public static string PremiumTrial_CardFooterText => ResourceManager.GetString("PremiumTrial_CardFooterText", resourceCulture);

        public static string PremiumUpgrade_LongForm_ShrunkCardTitle => ResourceManager.GetString("PremiumUpgrade_LongForm_ShrunkCardTitle", resourceCulture);

        public static string PremiumUpgrade_Regular_Header => ResourceManager.GetString("PremiumUpgrade_Regular_Header", resourceCulture);

        public static string Premium_CardFooterText => ResourceManager.GetString("Premium_CardFooterText", resourceCulture);

        public static string Tooltip_TextPartiallyActualized_Text => ResourceManager.GetString("Tooltip_TextPartiallyActualized_Text", resourceCulture);

        public static string Tooltip_TextPerParagpaphActualized_Text => ResourceManager.GetString("Tooltip_TextPerParagpaphActualized_Text", resourceCulture);
    }
}
